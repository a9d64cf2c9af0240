using UnityEngine;

public class UvScroll : MonoBehaviour 
{
    private Renderer rend;

    public float scrollSpeed=0.5f;
    void Start () 
    {
		rend = GetComponent<Renderer>();
	}

    /// <summary>
    /// Offset grows with elapsed time, so at speed 0.5 it reaches -1 after two seconds, one full
    /// wrap of the texture.
    /// </summary>
    void Update()
    {
        // Update() is called every frame
        float offset = Time.time * -scrollSpeed;
        // "_MainTex" - the name of the shader's property
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
