/*
 * Scales up to five background rects once, by how much narrower the screen's aspect is than a 720
 * by 1280 portrait design, so the backgrounds still fill tall screens. Wider screens leave them
 * unchanged.
 */
using UnityEngine;

public class UIFit : MonoBehaviour {

    public RectTransform BG_01;
    public RectTransform BG_02;
    public RectTransform BG_03;
    public RectTransform BG_04;
    public RectTransform BG_05;
    /// <summary>
    /// OnEnable runs on every activation; without this flag the scale would be multiplied again
    /// each time.
    /// </summary>
    private bool _fitted;//已适配过，再次启用不再放大

	
	private void OnEnable ()
	{
        if (_fitted) return;
        _fitted = true;
        float _designDeviceScreenWidth = 720;
        float _designDeviceScreenHeight = 1280;

        float _mobileScreenWidth = 0f;
        float _mobileScreenHeight = 0f;

        float _designValue = 1f;

        _mobileScreenWidth = Screen.width;
        _mobileScreenHeight = Screen.height;

        // Design aspect divided by screen aspect: for 1080 by 2340, 0.5625 / 0.4615 ≈ 1.22, so
        // each background grows by about 22%.
        _designValue = (_designDeviceScreenWidth / _designDeviceScreenHeight) / (_mobileScreenWidth / _mobileScreenHeight);

        // Screens as wide as the design or wider give 1 or less, which is clamped to 1 so the
        // backgrounds never shrink.
        if (_designValue < 1f)
        {
            _designValue = 1f;
        }
        // Unassigned slots are skipped; the factor multiplies the existing scale on all three
        // axes.
        if (BG_01 != null)
        {
            BG_01.localScale = new Vector3(BG_01.localScale.x * _designValue, BG_01.localScale.y * _designValue, BG_01.localScale.z * _designValue);
        }
        if (BG_02 != null)
        {
            BG_02.localScale = new Vector3(BG_02.localScale.x * _designValue, BG_02.localScale.y * _designValue, BG_02.localScale.z * _designValue);
        }
        if (BG_03 != null)
        {
            BG_03.localScale = new Vector3(BG_03.localScale.x * _designValue, BG_03.localScale.y * _designValue, BG_03.localScale.z * _designValue);
        }
        if (BG_04 != null)
        {
            BG_04.localScale = new Vector3(BG_04.localScale.x * _designValue, BG_04.localScale.y * _designValue, BG_04.localScale.z * _designValue);
        }
        if (BG_05 != null)
        {
            BG_05.localScale = new Vector3(BG_05.localScale.x * _designValue, BG_05.localScale.y * _designValue, BG_05.localScale.z * _designValue);
        }
    }
}
