/*
 * Claims one achievement's coin reward from its row. It adds the amount shown on the button to the
 * player's money, gives the button the same greyed, claimed look that FillInfo draws for a true
 * entry, and sets the key to true in whichever saved dictionary holds it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementReward : MonoBehaviour
{
    public GameObject phone;

    public GameObject infoText;

    public void Click()
    {
        GameData.instance.ChangeMoney(int.Parse(phone.GetComponentInChildren<Text>().text));

        phone.GetComponent<Button>().interactable = false;
        phone.GetComponent<Image>().color = Color.grey;

        phone.transform.GetChild(1).gameObject.SetActive(true);
        phone.transform.GetChild(2).gameObject.SetActive(false);

        string key = infoText.GetComponent<LanguageUIText>().languageTextName;
        // A key found in neither dictionary is not added, so such a claim is not remembered.
        if (GameData.m_achievementDic.ContainsKey(key))
        {
            GameData.m_achievementDic[key] = true;
        }
        if (GameData.m_achievementPho.ContainsKey(key))
        {
            GameData.m_achievementPho[key] = true;
        }
    }
}
