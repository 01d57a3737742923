/*
 * Forwards renderer visibility callbacks to another component. Add attaches a listener to each
 * child renderer's object that passes the tag filter, so the target hears OnBecameVisible and
 * OnBecameInvisible from any of them.
 */
using UnityEngine;

public class RenderedListener : MonoBehaviour
{
    public Component target;

    public static void Add(Component component, Component target, string tag)
    {
        Renderer[] renderers = component.GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in renderers)
        {
            // A null or empty tag matches every renderer.
            if (string.IsNullOrEmpty(tag) || rend.gameObject.tag == tag)
            {
                RenderedListener listener = rend.gameObject.AddComponent<RenderedListener>();
                listener.target = target;
            }
        }
    }

    private void OnBecameVisible()
    {
        if (target)
        {
            target.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnBecameInvisible()
    {
        if (target)
        {
            target.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
        }
    }
}
