/*
 * Runs the cucumber part of the mask step. Each paste raises a counter and each removal lowers it.
 * Once cleansing is finished and at least two cucumbers are on, the plate hides a single time and
 * a tray is spawned, whose show callback sends each cucumber to its tray icon for removal. When
 * the count reaches zero or below, the tray hides and is destroyed, the nozzle returns, and
 * dragging and eye opening are restored.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;

public class SpaMaskControl : MonoBehaviour
{

	[SerializeField]
	private GameObject m_CucumberParent;
	[SerializeField]
	private GameObject m_MaskParent;
	[SerializeField]
	private SpaTrayView m_TrayPrefab;

	private SpaPlateControl m_PlateControl;
	private SpaTrayView m_Tray;
	private SpaPasteButton[] m_Cucumbers;

	void Start ()
	{
		m_PlateControl = GetComponentInParent<SpaPlateControl> ();
			

		m_Cucumbers = GetComponentsInChildren<SpaPasteButton> ();
		foreach (SpaPasteButton button in m_Cucumbers)
		{
			button.onPasteFinished = (SpaPasteButton obj) =>
			{
				AddCucumber();
                    CheckFaceFinished();
			};
			button.onRemoveFinished = (SpaPasteButton obj) =>
			{
			    RemoveCucumber();
					if (IsCucumberRemoveFinished())
					{
						ShowNozzel();
						SpaData.Instance.isPasteMask = false;
						SpaData.Instance.canDrag = true;
						SpaData.CharacterControl.SetEyeOpenEnable(true);
					}
			};
		}
	}

	/// <summary>
	/// Latches after the first completion, so the plate hides and a tray spawns only once per
	/// component.
	/// </summary>
	private bool m_finisehd = false;
	private int m_Cucumbercount = 0;

	void OnDestroy ()
	{
		if (m_Tray != null)
		{
		    Destroy (m_Tray.gameObject);
		    m_Tray = null;
		}

		if (m_Cucumbers != null)
		{
			foreach (SpaPasteButton button in m_Cucumbers)
			{
				if (button != null)
					Destroy (button.gameObject);
			}
			m_Cucumbers = null;
		}
	}

	public void ShowNozzel ()
	{
		if (m_Tray != null)
		{
			m_Tray.Hide (() =>
			{
				Destroy (m_Tray.gameObject);
				m_Tray = null;
			});
		}
		m_PlateControl.nozzle.Show ();
	}

	public void CheckFaceFinished ()
	{
		if (!SpaData.Instance.IsCleaserFinished ())
			return;
		if (!IsCucumberAddFinished ())
			return;
		if (m_finisehd)
			return;
		m_finisehd = true;
		m_PlateControl.Hide ();
		GameObject trayObject = GameObject.Instantiate<GameObject> (m_TrayPrefab.gameObject);
		trayObject.transform.SetParent (m_PlateControl.transform.parent, false);
		// As first sibling, the tray is drawn behind the other children of the plate's parent.
		trayObject.transform.SetAsFirstSibling();
		m_Tray = trayObject.GetComponent<SpaTrayView> ();
		m_Tray.Show (() =>
		{
			for (int i = 0; i < m_Cucumbers.Length; i++)
			{
				m_Cucumbers[i].PrepareRemove (m_Tray.GetIconPosTrans (i));
			}
		});
	}


	private void AddCucumber ()
	{
	   m_Cucumbercount++;
	}

	private void RemoveCucumber ()
	{
	   m_Cucumbercount--;
	}

	private bool IsCucumberAddFinished ()
	{
        return m_Cucumbercount >= 2;
	}

	private bool IsCucumberRemoveFinished ()
	{
	   return m_Cucumbercount <= 0;    
	}

	public void HideMask(){
		m_MaskParent.gameObject.SetActive(false);
		m_MaskParent.transform.SetLocal_X(0);
	}

	public void HideCucumber(){
		m_CucumberParent.gameObject.SetActive(false);
	}
}
