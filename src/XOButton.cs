/*
 * Extends the UI Button so that toggling XOInteractable also swaps the label color and, when
 * sprDisable is set, the sprite. Awake caches the child Text and own Image, and saves their
 * starting color and sprite as the enabled look. Two further methods recolor the target graphic
 * and the listed child images to a disabled or enabled look without changing interactable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class XOButton : Button
{

    public Sprite sprDisable;

    public Color colorTextDisable;
    public Color colorImageChildDisable;
    public List<Image> imgChilds;

    private Color colorTextBase = Color.white;
    private Text txtButton;
    private Image imgButton;
    private Sprite sprBase;

    protected override void Awake()
    {
        base.Awake();
        txtButton = GetComponentInChildren<Text>();
        imgButton = GetComponent<Image>();
        sprBase = imgButton.sprite;
        if (txtButton)
        {
            colorTextBase = txtButton.color;
        }
    }

    public bool XOInteractable
    {
        get
        {
            return interactable;
        }
        set
        {
            // Equal values are ignored, and writing the base interactable directly skips this, so
            // the label and sprite refresh only through this setter or SetupTextColor.
            if (value != interactable)
            {
                interactable = value;
                OnInteractableChanged(interactable);
            }
        }
    }

    protected void OnInteractableChanged(bool interactable)
    {
        SetupTextColor();
    }

    public void SetupTextColor()
    {
        if (txtButton != null)
        {
            txtButton.color = interactable ? colorTextBase : colorTextDisable;
        }
        if (imgButton != null && sprDisable != null)
        {
            imgButton.sprite = interactable ? sprBase : sprDisable;
        }

    }

    public void SetColorDisableButton()
    {
        if (targetGraphic != null)
        {
            targetGraphic.color = colors.disabledColor;
        }
        if (imgChilds != null && imgChilds.Count > 0)
        {
            imgChilds.ForEach(a => a.color = colorImageChildDisable);
        }
    }

    public void SetColorEnableButton()
    {
        if (targetGraphic != null)
        {
            targetGraphic.color = colors.normalColor;
        }
        if (imgChilds != null && imgChilds.Count > 0)
        {
            // Child images return to white rather than to their original colors.
            imgChilds.ForEach(a => a.color = Color.white);
        }
    }


}
