/*
 * Places an immediate-mode GUI color picker over a parent UI element and passes color get and set
 * calls through to it. Init derives the picker and hue-strip rectangles from the parent's position
 * and scale. Without a parent, Init skips initialization, though OnGUI still draws the picker on
 * every GUI pass.
 */
using UnityEngine;
using LitJson;
using colorpicker;

namespace colorpicker
{
    public class VelverexColorPicker : MonoBehaviour 
    {
        public CUIBase m_uiParent;

        public ColorPicker colorPicker = new ColorPicker();

        public void Init() 
        {
            if (m_uiParent != null)
            {
                Vector2 v2ParentPos = m_uiParent.GetPosition();
                Vector2 v2ParentScale = m_uiParent.GetScale();
                float fXScale = v2ParentScale.x;
                float fYScale = v2ParentScale.y;

                // The parent's position is its center in design units, so subtracting half the
                // scale gives its top-left corner, and the screen-to-design ratio converts that to
                // pixels. The picker is 200 design units square, and the hue strip is 40 wide,
                // starting three quarters of the way across the parent.
                Rect pos = new Rect(
                    (v2ParentPos.x - fXScale / 2) * Screen.width / Define.SCREEN_WIDTH,
                    (v2ParentPos.y - fYScale / 2) * Screen.height / Define.SCREEN_HEIGHT,
                    (int)(200 * Screen.width / Define.SCREEN_WIDTH),
                    (int)(200 * Screen.height / Define.SCREEN_HEIGHT)
                    );

                Rect huePos = new Rect(
                    (v2ParentPos.x - fXScale / 2 + fXScale * 3 / 4) * Screen.width / Define.SCREEN_WIDTH,
                    (v2ParentPos.y - fYScale / 2) * Screen.height / Define.SCREEN_HEIGHT,
                    (int)(40 * Screen.width / Define.SCREEN_WIDTH),
                    (int)(200 * Screen.height / Define.SCREEN_HEIGHT)
                    );
                colorPicker.initialize(
                    pos,
                    huePos,
                    null,
                    null);
            }
        }

        void OnGUI() 
        {
            colorPicker.OnGUI();
        }
        // Set the RGB Color programaticaly 
        public void SetColor(Color clrSet)
        {
            colorPicker.setRGBColor(clrSet);
        }
        // return the RGB Color selected
        public Color GetColor()
        {
            return colorPicker.getRGBReal();
        }
    }//class VelverexColorPicker

}
