/*
 * A bubble with a randomly textured child 0 and a burst particle child 1; BubbleHit hides child 0
 * and plays the burst.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
    private Material Phone;
    public Texture[] PhoneImage;
    
    void Awake()
    {
        this.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();
    }
    // Start is called before the first frame update
    void Start()
    {
       // Renderer.material is a per-renderer copy, so setting its texture leaves other bubbles'
       // textures unchanged.
       Phone =this.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystemRenderer>().material;
       Phone.mainTexture = PhoneImage[Random.Range(0,PhoneImage.Length)];
    }
    //碰撞了气泡得破碎效果
    public void BubbleHit()
    {   
        this.transform.GetChild(0).gameObject.SetActive(false); 
        this.transform.GetChild(1).GetComponent<ParticleSystem>().Play(); 
    }

}
