using UnityEngine;
using UnityEngine.UI;

//////////////////////////////////////////////////////////////////////////
public class UIBar : MonoBehaviour {
	public enum Type { Normal, Timer, Resource };

	//////////////////////////////////////////////////////////////////////////
	private void Update() { 
		// Special case: the prologue drives this bar itself
		if (LevelManager.IsPrologue()) {
			// During the prologue the timer is frozen and the bar is left untouched.
			return;
		}
		// The timer counts down and stops at zero, which is when IsActive turns false and the bar
		// hides.
		if (m_Timer > 0.0f) { 
			m_Timer -= Time.deltaTime; 
			if (m_Timer < 0.0f) { 
				m_Timer = 0.0f; 
			} 
		}

		UpdateObjects(false);
	}

	//////////////////////////////////////////////////////////////////////////
	private void OnDestroy() {
		if (m_BarUIObject) {
			// Need to release the bar back into the world!
			Object.Destroy(m_BarUIObject);
			m_BarUIObject = null;
		}
	}

	//////////////////////////////////////////////////////////////////////////
	public void SetBarType(Type type) {
		// If the type is unchanged and a bar exists, nothing happens. Otherwise the old bar is
		// destroyed before the new one is spawned.
		if (m_Type != type || m_BarUIObject == null) {
			// Get rid of current type if it's created
			if (m_BarUIObject) {
				Object.Destroy(m_BarUIObject);
				m_BarUIObject = null;
			}

			// Create new one
			m_BarUIObject = GameUIManager.SpawnUIBar(type);
			if (m_BarUIObject) {
				// Cache info
				m_Type			= type;
				m_Camera		= Camera.main;
				m_RectTrans		= m_BarUIObject.GetComponent<RectTransform>();
				m_BGObject		= m_BarUIObject.transform.Find("BarBackground").GetComponent<Image>();
				m_FGObject		= m_BarUIObject.transform.Find("BarForeground").GetComponent<Image>();
				m_CanvasRectTrans = m_BarUIObject.transform.parent.GetComponent<RectTransform>();

				// Update to initial positions etc.
				UpdateObjects(true);
				// A newly created bar always starts hidden and shows on the next frame while the
				// timer runs, when its position is on the canvas.
				m_BarUIObject.SetActive(false);
			}
		}
	}

	//////////////////////////////////////////////////////////////////////////
	public void SetOffset(Vector3 offset) { m_Offset = offset; }
	public void SetUIOffset(Vector2 offset) { m_UIOffset = offset; }
	/// <summary>
	/// This multiplies the current size, so repeated calls compound. For example, 100x10 scaled by
	/// (2,1) twice gives 400x10. It only works after SetBarType has created a bar.
	/// </summary>
	public void SetNormalBarScale(Vector2 scale) {
		if (m_Type == Type.Normal) {
			Vector2 size = m_RectTrans.sizeDelta;
			size.x *= scale.x;
			size.y *= scale.y;
			m_RectTrans.sizeDelta = size;
        }
	}
	public void SetAnchorObject(Transform obj) { m_Anchor = obj; }



	//////////////////////////////////////////////////////////////////////////
	public void SetBarCoef(float newCoef) { m_BarCoef = newCoef; m_Timer = m_DisplayTime; }
	public void SetBarCoefNoDisplay(float newCoef) { m_BarCoef = newCoef; }

	public void SetBGColor(Color col) { m_BGObject.color = col; }
	public void SetFGColor(Color col) { m_FGObject.color = col; }
	public bool IsActive() { return m_Timer > 0.0f; }

	//////////////////////////////////////////////////////////////////////////
	protected void UpdateObjects(bool bForce) {
		if (m_BarUIObject) {
			if (IsActive()) {
				// Update position etc.
				if (m_Anchor) {
					Vector2 screenPos;
					screenPos = RectTransformUtility.WorldToScreenPoint(m_Camera, m_Anchor.position + m_Offset);
					screenPos.x += m_UIOffset.x;
					screenPos.y += m_UIOffset.y;
					// Hit-test and reposition only when the bar is hidden, the screen position moved or
					// a refresh is forced. The fill update below still runs every frame.
					if (bForce || !m_BarUIObject.activeSelf || m_OldScreenPos.x != screenPos.x || m_OldScreenPos.y != screenPos.y) {
						// Check whether the new position is within the rectangle
						bool bActive = RectTransformUtility.RectangleContainsScreenPoint(m_CanvasRectTrans, screenPos, m_Camera);
						if (bActive != m_BarUIObject.activeSelf) {
							m_BarUIObject.SetActive(bActive);
						}
						if (bActive) {
							Vector2 newPos;
							RectTransformUtility.ScreenPointToLocalPointInRectangle(m_CanvasRectTrans, screenPos, m_Camera, out newPos);
							m_RectTrans.anchoredPosition = newPos;
						}

						m_OldScreenPos = screenPos;
					}

					// Update the foreground fill
					if (m_BarUIObject.activeSelf && m_FGObject.fillAmount != m_BarCoef) {
						m_FGObject.fillAmount = m_BarCoef;
					}
				}
			} else if (m_BarUIObject.activeSelf) {
				// Hide
				m_BarUIObject.SetActive(false);
			}
		}
	}



	//////////////////////////////////////////////////////////////////////////
	protected Transform				m_Anchor;			// The transform to anchor against
	protected float					m_Timer;			// Determines howlong to display

	protected Camera				m_Camera;			// The cachded camera
	protected GameObject			m_BarUIObject;		// The bar UI object reference
	protected Image					m_BGObject;			// The background object image
	protected Image					m_FGObject;			// The foreground object image

	protected RectTransform			m_RectTrans;		// Cached version
	protected RectTransform			m_CanvasRectTrans;
	protected Vector2				m_OldScreenPos;		// Used for optimsing the canvas rectangle hit test, only do if the screen pos has changed or the bar is hidden


	// Inspector options
	protected Type					m_Type;				// The type of bar
	protected float					m_DisplayTime		= 1.0f;		// How long the bar is displayed for after a change is made
	protected Vector3				m_Offset			= Vector3.zero;
	protected Vector2				m_UIOffset			= Vector2.zero;
	protected float					m_BarCoef           = 1.0f;
}
