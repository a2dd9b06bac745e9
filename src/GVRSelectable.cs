/*
 * Base class for objects GVRCursor can target. Awake moves each one onto the layer the cursor
 * raycasts; the hooks are empty except OnClickUp, which fires the inspector event; SetActive
 * toggles every collider to make the object unhittable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider))]
public class GVRSelectable : MonoBehaviour
{
    [SerializeField]
    Button.ButtonClickedEvent ClickUpEvent;


    protected void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("GVRSelectable");
    }

    public virtual void OnClickDown()
    {

    }
    public virtual void OnClickUp()
    {
       
        ClickUpEvent.Invoke();
    }


    public virtual void OnClicking()
    {

    }

    public virtual void OnStay()
    {

    }

    public virtual void OnExit()
    {

    }

    public virtual void SetActive(bool value)
    {
        Collider[] cs = GetComponents<Collider>();
        foreach (var c in cs)
        {
            c.enabled = value;
        }
    }
}
