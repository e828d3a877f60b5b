/*
 * Shows each logo full-screen in turn through OnGUI, for showAdTime seconds each, then loads
 * nextSceneName. Update counts time and advances the index. ADTextureProc picks the next texture,
 * or starts the load once the index passes the end or there are no logos; after that, Update stops
 * advancing.
 */
using UnityEngine;

/// <summary>
/// 多个图片专场
/// </summary>
public class LogoGUI : MonoBehaviour
{
    /// <summary>
    /// The logos.
    /// </summary>
    public Texture[] logos;

    public Texture blackTexure;
    public Texture whiteTexure;

    /// <summary>
    /// The current logo index.
    /// </summary>
    private int currentLogoIndex;

    /// <summary>
    /// The current texture.
    /// </summary>
    private Texture currentTexture;

    public string nextSceneName = string.Empty;

    public float showAdTime = 2f;
    private float currentTime = 0f;

    private bool isLoading = false;

    void Start()
    {
        currentLogoIndex = 0;
        ADTextureProc();
    }

    private void ADTextureProc()
    {
        if (logos.Length > 0 && currentLogoIndex < logos.Length)
        {
            currentTexture = logos[currentLogoIndex];
            // The last logo is shown for only 0.5 s because this overwrites showAdTime. With three
            // logos at 2 s, the sequence lasts about 2 + 2 + 0.5 s.
            if(currentLogoIndex+1 == logos.Length)
            {
                showAdTime = 0.5f;
            }
        }
        else
        {
            LoadScene();
        }
    }

    void LoadScene()
    {
        isLoading = true;
        Debug.Log("游戏进入目标场景");
        Application.LoadLevel(nextSceneName);
    }

    void Update()
    {
        if(isLoading)
        {
            return;
        }

        if (currentTime >= showAdTime)
        {
            currentTime = 0;
            currentLogoIndex += 1;
            ADTextureProc();
        }
        currentTime += Time.deltaTime;
    }

    void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), currentTexture, ScaleMode.ScaleAndCrop);
    }
}
