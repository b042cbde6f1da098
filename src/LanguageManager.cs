/*
 * Holds the current language and a static key-to-text table that LanguageUIText reads. Switching
 * the language reloads the table and re-applies text to the LanguageUIText components under this
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
   public static  LanguageManager instance;
   public static Dictionary<string,string> LanguageDictionary = new Dictionary<string,string>();//存储的是当前语言状态下的文本
   public static Language CurrentLanguage = Language.Chinese;
   void Awake()
   {  
      if (instance == null)
        {
            instance = this;
        }
      LoadLanguageText(CurrentLanguage);
   }
  public void SetCurrentLanguage(Language language)
  {
    CurrentLanguage = language;
    LoadLanguageText(CurrentLanguage);
    RefreshText();
  }
  public void RefreshText()
  {
    //刷新当前面板上所设计出文本的语言状态
    Transform[] children = this.GetComponentsInChildren<Transform>();
    // GetComponentsInChildren without includeInactive skips inactive children, so they keep their
    // old text.
    foreach (Transform child in children)
    {
      if (child.GetComponent<LanguageUIText>()!=null&&child.GetComponent<LanguageUIText>().languageTextName!=null)
      {
        child.GetComponent<LanguageUIText>().SetLanguageTextName();
      }
    }
  }
  public void LoadLanguageText(Language language)
  {
        LanguageDictionary.Clear();
        
        //把语言文件进行读取并加载到Dictionary
        TextAsset languageText = Resources.Load<TextAsset>(language.ToString());//将资源目录下的英文或者中文语言文件加载
        // Resources.Load uses the enum name, so Language.English loads an asset named English; if
        // that asset is missing, the table stays empty.
        if (languageText == null)
          {
            Debug.LogWarning("没有该语言的文本文件");
            return;
          }
         string[] textlineArray = languageText.text.Split('\n');
         for (int i = 0; i < textlineArray.Length; i++)
         {
           if (!string.IsNullOrEmpty(textlineArray[i]))
            {
              // Each non-empty line is key-dash-text. Text after a second dash is dropped, and a
              // line with no dash or a repeated key throws.
              string[] valueArray = textlineArray[i].Split('-');
              LanguageDictionary.Add(valueArray[0],valueArray[1]);
            }
      }
  } 
}
