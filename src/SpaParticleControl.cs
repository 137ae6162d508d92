/*
 * Registers itself with SpaData and places three particle systems at screen points converted
 * through its own camera. The pimple effect sits 3.2 units deep and is replayed on every call.
 * Steam and perfume sit 1 unit deep and only start when not already running; steam tracks this
 * with its own flag.
 */
using UnityEngine;

public class SpaParticleControl : MonoBehaviour {

	[SerializeField]
	private ParticleSystem m_pimple;
	[SerializeField]
	private ParticleSystem m_Steam;
	[SerializeField]
	private ParticleSystem m_Perfume;
	private Camera m_Camera;

	void Start(){
		SpaData.Instance.m_Particle = this;
		m_Camera = GetComponent<Camera>();
	}

	public void ShowPimple(Vector3 screenPos){
		Vector3 pos = screenPos;
		pos.z = 3.2f;
		m_pimple.transform.position = m_Camera.ScreenToWorldPoint(pos);
		m_pimple.Play ();
	}

	/// <summary>
	/// Set when steam starts, so later ShowSteam calls only move the emitter until HideSteam clears
	/// it.
	/// </summary>
	private bool InShowSteam = false;
	public void ShowSteam(Vector3 screenPos){
		Vector3 pos = screenPos;
		pos.z = 1;
		m_Steam.transform.position = m_Camera.ScreenToWorldPoint(pos);
		if(!InShowSteam){
			InShowSteam = true;
			m_Steam.Play ();
		}
	}

	public void HideSteam(){
		m_Steam.Stop ();
		InShowSteam = false;
	}

	public void ShowPerfume(Vector3 screenPos){
		Vector3 pos = screenPos;
		pos.z = 1;
		m_Perfume.transform.position = m_Camera.ScreenToWorldPoint(pos);
		if(!m_Perfume.isPlaying)
			m_Perfume.Play();
	}

	public void HidePerfume(){
		m_Perfume.Stop();
	}
}
