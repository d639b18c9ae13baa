// Stand-in for the colour picker widget: keeps an HSV colour; a touch inside the colour square
// (saturation across, value up) or the hue bar (hue down the bar) sets it. The rectangles are in
// GUI coordinates, y down from the top of the screen.
using UnityEngine;

namespace colorpicker
{
	public class ColorPicker
	{
		private Rect m_rcColor;
		private Rect m_rcHue;
		private float m_fHue;
		private float m_fSaturation;
		private float m_fValue = 1f;

		public void initialize(Rect colorRect, Rect hueRect, Texture2D colorTexture, Texture2D hueTexture)
		{
			m_rcColor = colorRect;
			m_rcHue = hueRect;
		}

		public void OnGUI()
		{
			if (Input.touchCount == 0)
			{
				return;
			}
			Vector2 v2Touch = Input.GetTouch(0).position;
			Vector2 v2Gui = new Vector2(v2Touch.x, Screen.height - v2Touch.y);
			if (m_rcHue.Contains(v2Gui))
			{
				m_fHue = Mathf.Clamp01((v2Gui.y - m_rcHue.y) / m_rcHue.height);
			}
			else if (m_rcColor.Contains(v2Gui))
			{
				m_fSaturation = Mathf.Clamp01((v2Gui.x - m_rcColor.x) / m_rcColor.width);
				m_fValue = 1f - Mathf.Clamp01((v2Gui.y - m_rcColor.y) / m_rcColor.height);
			}
		}

		public void setRGBColor(Color color)
		{
			float fMax = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
			float fMin = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
			float fDelta = fMax - fMin;
			m_fValue = fMax;
			m_fSaturation = fMax > 0f ? fDelta / fMax : 0f;
			if (fDelta <= 0f)
			{
				return;
			}
			float fHue;
			if (fMax == color.r)
			{
				fHue = (color.g - color.b) / fDelta;
			}
			else if (fMax == color.g)
			{
				fHue = 2f + (color.b - color.r) / fDelta;
			}
			else
			{
				fHue = 4f + (color.r - color.g) / fDelta;
			}
			m_fHue = Mathf.Repeat(fHue / 6f, 1f);
		}

		public Color getRGBReal()
		{
			float fSector = Mathf.Repeat(m_fHue, 1f) * 6f;
			int nSector = Mathf.FloorToInt(fSector) % 6;
			float f = fSector - Mathf.Floor(fSector);
			float p = m_fValue * (1f - m_fSaturation);
			float q = m_fValue * (1f - m_fSaturation * f);
			float t = m_fValue * (1f - m_fSaturation * (1f - f));
			switch (nSector)
			{
				case 0: return new Color(m_fValue, t, p, 1f);
				case 1: return new Color(q, m_fValue, p, 1f);
				case 2: return new Color(p, m_fValue, t, 1f);
				case 3: return new Color(p, q, m_fValue, 1f);
				case 4: return new Color(t, p, m_fValue, 1f);
				default: return new Color(m_fValue, p, q, 1f);
			}
		}
	}
}
