/*
 * Sets the shared material's render queue to a chosen value on start and each frame, in the editor
 * too.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SZUIRenderQueue : MonoBehaviour
{
    public bool runOnlyOnce = false;
    public int renderQueue = 3000;
    
    void Start ()
    {
        Update ();
    }
    
    void Update ()
    {
        // Changing sharedMaterial affects every renderer using that material.
        if (GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null)
            GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
        
        // Disabling happens only in play mode, so the editor keeps reapplying the value.
        if(runOnlyOnce && Application.isPlaying)
            enabled = false;
    }
}
