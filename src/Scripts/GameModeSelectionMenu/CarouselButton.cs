/*
 * Base for carousel buttons. Awake moves every child under a new ScalableParent so the whole
 * visual can be scaled at once. SetExpanded switches that scale between 1 and 0.0001 and, through
 * the same flag, lets clicks and press forwarding through only while expanded. Drag messages are
 * always passed upward, and no receiver is required.
 */
using UnityEngine;

abstract class CarouselButton : BKAEventButton
{
    #region Fields
    private GameObject _scalableParent;
    private bool _isActivatedByCarousel = true;
    #endregion

    #region Editor
    public UILabel label;
    public UISprite sprite;
    #endregion

    #region Mono
    protected virtual void Awake()
    {
        // Silly grouping to scale easily.

        // The parent
        _scalableParent = new GameObject("ScalableParent");
        _scalableParent.transform.parent = transform;
        _scalableParent.transform.localPosition = Vector3.zero;
        _scalableParent.transform.localScale = Vector3.one;
        _scalableParent.transform.localRotation = Quaternion.identity;
        
        // Moving all children in the parent.

        // First a list to avoid change in transform.childCount
        System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();
        // Children are gathered into a list first because reparenting inside the index loop would
        // lower childCount and shift later children past the index, skipping some.
        Transform child = null;
        // Simple loop to get all children.
        for (int i = 0; i < transform.childCount; ++i)
        {
            child = transform.GetChild(i);

            // Skip twice-recursion.
            if( child != _scalableParent.transform )
            {
                // ScalableParent was parented to this transform just above, so without this check
                // it would be moved under itself.
                children.Add(child);
            }
        }

        // Move all children in parent.
        for (int j = 0; j < children.Count; ++j)
        {
            children[j].parent = _scalableParent.transform;
        }
    }
    #endregion

    #region Protected
    override protected void OnClick()
    {
        if (_isActivatedByCarousel)
        {
            base.OnClick();
        }
    }
    #endregion

    #region Messages
    protected void OnDrag(Vector2 Delta)
    {
        SendMessageUpwards("Dragging", Delta, SendMessageOptions.DontRequireReceiver);
    }
    
    protected void OnPress(bool Pressing)
    {
        if (_isActivatedByCarousel)
        {
            SendMessageUpwards("Pressing", Pressing, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion

    #region Internal
    internal void SetExpanded(bool value)
    {
        // The flag starts true, so buttons start expanded at scale 1, and a call repeating the
        // current state does nothing. Before Awake runs, _scalableParent is null and the flag is
        // left unchanged.
        if (value != _isActivatedByCarousel)
        {
            if (_scalableParent != null)
            {
                if( value )
                {
                    _scalableParent.transform.localScale = new Vector3( 1, 1, 1 ) ;
                }
                else
                {
                    // A collapsed button stays active but shrinks to 0.0001 on each axis, so it is
                    // practically invisible.
                    _scalableParent.transform.localScale = new Vector3( 0.0001f, 0.0001f, 0.0001f ) ;
                }
                _isActivatedByCarousel = value;
            }
        }
    }
    #endregion
}
