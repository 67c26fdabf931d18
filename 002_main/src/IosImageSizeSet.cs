/*
 * Picks one of two scale and position presets for a transform from the screen aspect ratio. It
 * applies them once in Start, or on every enable when Is_OnEnable is set, so only one of the two
 * entry points acts.
 */
using UnityEngine;

public class IosImageSizeSet : MonoBehaviour
{
	public Transform rectImage;
	public Vector3 m_IPadScale;
	public Vector3 m_IPadPos;
	public Vector3 m_NormalScale;
	public Vector3 m_NormalPos;
	/// <summary>
	/// When false, only the scale changes and the local position is left alone.
	/// </summary>
	public bool Is_SetPos = true;
    public bool Is_OnEnable = false;
    /// <summary>
    /// Chooses whether the ratio is width/height (landscape) or height/width (portrait).
    /// </summary>
    public bool Is_Horizontal = true;

	private void Start ()
	{        
        if (!Is_OnEnable)
        {
            if (Is_Horizontal)
            {
                SetSizeHorizontal();
            }
            else {
                SetSizeVertical();
            }            
        }
	}

    private void OnEnable()
    {
        if (Is_OnEnable)
        {
            if (Is_Horizontal)
            {
                SetSizeHorizontal();
            }
            else
            {
                SetSizeVertical();
            }
        }
    }

    private void SetSizeHorizontal()
    {
        // For example 2048x1536 gives 1.333 and gets the iPad preset, while 1920x1080 gives 1.778
        // and gets the normal one.
        float radio = (float)Screen.width / (float)Screen.height;
        if (radio >= 1.3f && radio < 1.7f)
        {
            rectImage.transform.localScale = m_IPadScale;
            if (Is_SetPos)
            {
                rectImage.transform.localPosition = m_IPadPos;
            }
        }
        else
        {
            rectImage.transform.localScale = m_NormalScale;
            if (Is_SetPos)
            {
                rectImage.transform.localPosition = m_NormalPos;
            }
        }
    }

    private void SetSizeVertical()
    {
        // Same 1.3 to 1.7 band as the horizontal case, but measured with height over width for
        // portrait layouts.
        float radio = (float)Screen.height / (float)Screen.width;
        if (radio >= 1.3f && radio < 1.7f)
        {
            rectImage.transform.localScale = m_IPadScale;
            if (Is_SetPos)
            {
                rectImage.transform.localPosition = m_IPadPos;
            }
        }
        else
        {
            rectImage.transform.localScale = m_NormalScale;
            if (Is_SetPos)
            {
                rectImage.transform.localPosition = m_NormalPos;
            }
        }
    }
}
