/*
 * Cycles an Image through sprites at frameCountPersconds frames per second of accumulated time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextureSheetAnimation : MonoBehaviour
{

    public Sprite[] sprites;
    public int frameCountPersconds = 10;
    //记录计时时间 累计时间  
    public float timer;

    private Image render;


    void Awake()
    {
        render = this.GetComponent<Image>();
    }
    // Update is called once per frame  
    void Update()
    {
        timer += Time.deltaTime;
        // Example: at 10 fps, a timer of 0.35 gives 3.5, so frame 3; with 3 sprites, 3 % 3 = 0.
        int frame = (int)(timer / (1 / (float)frameCountPersconds)) % sprites.Length;
        render.sprite = sprites[frame];

    }
}
