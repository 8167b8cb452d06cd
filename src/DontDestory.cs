/*
 * Keeps its object alive across scene loads, exposes itself as a static instance, and points the
 * child Camera at a 512x512 render texture with a 24-bit depth buffer.
 */
using UnityEngine;

public class DontDestory : MonoBehaviour
{
    public static DontDestory Instance;

    GameObject goLoading;
    public RenderTexture rt;

    
    void Start()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        rt = new RenderTexture(512, 512, 0);
        rt.depth = 24;
        Camera cam = transform.Find("Camera").GetComponent<Camera>();
        cam.targetTexture = rt;
    }

    void DoLoading()
    {
    }


    void UnDoLoadting()
    {

    }

}
