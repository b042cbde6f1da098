/*
 * Singleton that owns four AudioSource children spawned from prefabs: button clicks, background
 * music, front collisions and side collisions. Closing a sound disables its AudioSource and
 * opening it re-enables it. Collision clips are picked with the indices DialogBox last chose, so
 * the clip arrays line up with its dialogue lists.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
   public static MusicManager instance;
   public AudioClip[] CollisionNum;
   public AudioClip[] CollisionNum_ce;
   public AudioClip[] BackGoundSoundNum;
   private GameObject ButtonMusic;
   private GameObject BackGoundSound;
   private GameObject CollisionSound;
   private GameObject CollisionSound_ce;
   void Awake()
   {
    if (instance == null)
        {
            instance = this;
        }
     // Each prefab must carry an AudioSource, since every method below fetches one.
     ButtonMusic = Instantiate(Resources.Load("Prefabs/Music/ButtonMusic") as GameObject, this.transform);
     BackGoundSound = Instantiate(Resources.Load("Prefabs/Music/BackGoundSound") as GameObject, this.transform);
     CollisionSound = Instantiate(Resources.Load("Prefabs/Music/CollisionSound") as GameObject, this.transform);
     CollisionSound_ce= Instantiate(Resources.Load("Prefabs/Music/CollisionSound_ce") as GameObject, this.transform);
   }
   
   public void PlayButtonSound()
   {
     // A disabled AudioSource does not play, so clicks are silent after CloseButtonSound.
     ButtonMusic.GetComponent<AudioSource>().Play();
   }
   public void CloseButtonSound()
   {
     ButtonMusic.GetComponent<AudioSource>().enabled = false;
   }
   public void OpenButtonSound()
   {
     ButtonMusic.GetComponent<AudioSource>().enabled = true;
   }
   public void CloseBackGoundSound()
   {
     BackGoundSound.GetComponent<AudioSource>().enabled = false;
   }
   public void OpenBackGoundSound()
   {
    BackGoundSound.GetComponent<AudioSource>().enabled = true;
     // Picks the clip whose asset name equals GameData.m_characterName; if none matches, the
     // source is enabled but nothing new starts.
     for (int i = 0; i < BackGoundSoundNum.Length; i++)
     {
        if(GameData.m_characterName ==BackGoundSoundNum[i].name)
        {
         BackGoundSound.GetComponent<AudioSource>().clip=BackGoundSoundNum[i];
         BackGoundSound.GetComponent<AudioSource>().Play();
        }
     }
    } 
    /// <summary>
    /// Same selection as OpenBackGoundSound, but the enabled state is left as it is.
    /// </summary>
    public void ChangeBackGoundSound()
   {
     for (int i = 0; i < BackGoundSoundNum.Length; i++)
     {
        if(GameData.m_characterName ==BackGoundSoundNum[i].name)
        {
         BackGoundSound.GetComponent<AudioSource>().clip=BackGoundSoundNum[i];
         BackGoundSound.GetComponent<AudioSource>().Play();
        }
     }
    }

   public void OpenCollisionSound_ce()
    {
        // DialogBox.TextShowCe sets RandomPlayer, so it must run first, and CollisionNum_ce needs
        // at least as many clips as there are player lines.
        CollisionSound_ce.GetComponent<AudioSource>().clip =CollisionNum_ce[DialogBox.instance.RandomPlayer];
        CollisionSound_ce.GetComponent<AudioSource>().Play();
    }
    public void OpenCollisionSound()
    {
        // Uses RandomNpcDialog from DialogBox.TextShow, so CollisionNum needs at least as many
        // clips as there are front NPC lines.
        CollisionSound.GetComponent<AudioSource>().clip =CollisionNum[DialogBox.instance.RandomNpcDialog];
        CollisionSound.GetComponent<AudioSource>().Play();
    }

   public void CloseAllSound()
   {
     ButtonMusic.GetComponent<AudioSource>().enabled = false;
     BackGoundSound.GetComponent<AudioSource>().enabled = false;
     CollisionSound.GetComponent<AudioSource>().enabled = false;
     CollisionSound_ce.GetComponent<AudioSource>().enabled = false;
   }
    public void OpenAllSound()
    {
     ButtonMusic.GetComponent<AudioSource>().enabled = true;
     BackGoundSound.GetComponent<AudioSource>().enabled = true;
     CollisionSound.GetComponent<AudioSource>().enabled = true;
     CollisionSound_ce.GetComponent<AudioSource>().enabled = true;
    }

}  
