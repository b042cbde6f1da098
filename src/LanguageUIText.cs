/*
 * Puts the current language's text for languageTextName on the sibling Text and looks up other
 * keys on request; a missing key leaves the text as it is or returns null.
 */
using UnityEngine;
using UnityEngine.UI;


public class LanguageUIText : MonoBehaviour
 {
   public string languageTextName;
 
   void Awake()
   {
     SetLanguageTextName();
   }
   //切换语言函数
   public void SetLanguageTextName()
   {
    if(LanguageManager.LanguageDictionary.ContainsKey(languageTextName))
      {
       this.GetComponent<Text>().text=LanguageManager.LanguageDictionary[languageTextName];
      }
   }
    public string GetLanguageTextOfKey(string str)
   {
     
    if(LanguageManager.LanguageDictionary.ContainsKey(str))
      {
       return LanguageManager.LanguageDictionary[str] ;
      }
      return null;
   }
 }
