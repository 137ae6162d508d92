/*
 * Dresses a character with skis and ski poles chosen by index and keeps that choice in the game
 * record state. InitEquip stores the role, restores the saved equipment, then caches the tagged
 * equipment and the board and pole bones. Dressing loads a numbered prefab under the role and tags
 * it, then waits to the end of the frame. After that it moves the prefab's bones onto the
 * character's foot or hand nodes with set local offsets and saves the index. Start must have
 * fetched the state model before InitEquip runs or a click is handled.
 */
using UnityEngine;
using TabTale;
using System.Collections;
using ZenmeNia;
using Game;

namespace Game{
	public class EquipmentControl : GameView {

		#region DatasControl
		GameRecordStateModel gameStateModel;


		[Inject]
		public TallenorRoleControl roleControl{ set; get;}

		GameObject Role_L_Hand;
		GameObject Role_R_Hand;
		GameObject Role_L_Foot;
		GameObject Role_R_Foot;
		string prefabsPath;
		private GameObject m_CurRole;
		GameObject m_curEquipment_skis;
		GameObject m_curEquipment_skipoles;
		Transform bone_l_board;
		Transform bone_r_board;
		Transform bone_l_poles;
		Transform bone_r_poles;

		/// <summary>
		/// Local offsets given to both board bones after they are re-parented to the feet; the two
		/// pole offset pairs are used for the two pole bones.
		/// </summary>
		Vector3 positionOffset_skis = new Vector3 (-0.0582f, 0.0234f, 0f);
		Vector3 rotationOffset_skis = new Vector3 (0f, 90f, -180f);
		Vector3 positionOffset_poles = new Vector3 (-0.0512f, 0.0187f, 0f);
		Vector3 rotationOffset_poles = new Vector3 (0f, -180f, 90f);

		Vector3 positionOffset_poles_2 = new Vector3 (-0.0402f, 0.0154f, 0f);

		Vector3 rotationOffset_poles_2 = new Vector3 (0f, 0, -180f);


		#endregion

		#region MonoB
		void Start () {
			gameStateModel = TallenorRoot.GetInstance<GameRecordStateModel>(null);
		}
		#endregion

		#region 逻辑处理
		public void InitEquip(GameObject role)
		{
			m_CurRole = role;
			ResourceRecovery();
		}

		void ResourceRecovery(){//恢复资源
			// Equipment is restored only if the state marks it owned and nothing with its tag is
			// in the scene, so a repeat InitEquip adds no second copy.
			if(gameStateModel.IsHasSki && GameObject.FindWithTag("ski") == null){
				StartCoroutine(AddSkisDress (gameStateModel.SkiDressIndex));
			}

			if(gameStateModel.IsHasSkipoles && GameObject.FindWithTag("skipoles") == null){
				StartCoroutine(AddSkisPolesDress (gameStateModel.SkiPolesDressIndex));
			}

			// StartCoroutine runs the dressing up to its first yield at once, so a prefab just
			// added is already tagged and is found here.
			if (GameObject.FindWithTag ("ski") != null) {
				m_curEquipment_skis = GameObject.FindWithTag ("ski").gameObject;
			}


			if (m_CurRole.transform.FindNode ("bone_l_board", true) != null) {
				bone_l_board = m_CurRole.transform.FindNode ("bone_l_board", true).transform;
			}



			if (m_CurRole.transform.FindNode ("bone_r_board", true) != null) {
				bone_r_board = m_CurRole.transform.FindNode ("bone_r_board", true).transform;
			}



			if (GameObject.FindWithTag ("skipoles") != null) {
				m_curEquipment_skipoles = GameObject.FindWithTag ("skipoles").gameObject;
			}


			if (m_CurRole.transform.FindNode ("bone_l_poles", true) != null) {
				bone_l_poles = m_CurRole.transform.FindNode ("bone_l_poles", true).transform;
			}

			if (m_CurRole.transform.FindNode ("bone_r_poles", true) != null) {
				bone_r_poles = m_CurRole.transform.FindNode ("bone_r_poles", true).transform;
			}

		}

		public GameObject CurEquipmentSkis{
			get
			{
				return m_curEquipment_skis;
			}
		}


		public void OnItemClick(string pName){
			// The index is the last character of the name, so only 0 to 9 work: "skis_3" gives 3,
			// and a name ending in a non-digit makes int.Parse throw.
			string _itemIndexString = pName.Substring (pName.Length - 1, 1);
			int _itemIndex = int.Parse (_itemIndexString);
			if (pName.Contains ("skis")) {
				OnSkiItemClick (_itemIndex);
			}
			if (pName.Contains ("ski_poles")) {
				OnSkipolesItemClick (_itemIndex);
			}
		}

		private void OnSkiItemClick(int _index){
			// Clicking the equipped item removes it, but the saved index and the has-flag are left
			// as they are; a click on it once removed puts it on again.
			if (m_curEquipment_skis != null && gameStateModel.SkiDressIndex == _index) {
				RemoveSki ();
			} else {
				RemoveSki ();
				StartCoroutine (AddSkisDress(_index));
			}
		}

		private void OnSkipolesItemClick(int _index){
			// Same toggle as for skis: clicking the worn index removes the poles, and any other
			// click replaces them.
			if (m_curEquipment_skipoles != null && gameStateModel.SkiPolesDressIndex == _index) {
				RemoveSkipoles ();
			} else {
				RemoveSkipoles ();
				StartCoroutine (AddSkisPolesDress(_index));
			}
		}


		/// <summary>
		/// Returns the skis object together with both board bones, so all three must be set.
		/// </summary>
		public GameObject[] Skis{
			get
			{
				return new GameObject[]{ m_curEquipment_skis.gameObject, bone_l_board.gameObject, bone_r_board.gameObject };
			}
		}

		public GameObject[] skipoles{
			get
			{
				return new GameObject[]{ m_curEquipment_skipoles, bone_l_poles.gameObject, bone_r_poles.gameObject };
			}
		}


		IEnumerator AddSkisDress (int _index){

			Role_L_Foot = m_CurRole.transform.FindNode ("Bip001 L Foot", true).gameObject;
			Role_R_Foot = m_CurRole.transform.FindNode ("Bip001 R Foot", true).gameObject;

			// D3 pads the index to three digits, e.g. 7 gives "skis/skis_007".
			prefabsPath = string.Format ("skis/skis_{0:D3}", _index);

			m_curEquipment_skis = TallenorLoad.Instantiate (prefabsPath, m_CurRole.transform);
			m_curEquipment_skis.tag = "ski";

			// The board bones are found and moved only after this end-of-frame wait, so the state
			// is saved on that later frame as well.
			yield return new WaitForEndOfFrame ();


			bone_l_board = m_CurRole.transform.FindNode ("bone_l_board", true).transform;
			bone_l_board.SetParent (Role_R_Foot.transform);
			bone_l_board.localPosition = positionOffset_skis;
			bone_l_board.localRotation = Quaternion.Euler (rotationOffset_skis);


			bone_r_board = m_CurRole.transform.FindNode ("bone_r_board", true).transform;
			bone_r_board.SetParent (Role_L_Foot.transform);
			bone_r_board.localPosition = positionOffset_skis;
			bone_r_board.localRotation = Quaternion.Euler (rotationOffset_skis);

			// Ownership and index are recorded only after both bones are placed.
			gameStateModel.IsHasSki = true;
			gameStateModel.SkiDressIndex = _index;
		}


		IEnumerator AddSkisPolesDress (int _index){

			Role_L_Hand = m_CurRole.transform.FindNode ("Bip001 L Hand", true).gameObject;
			Role_R_Hand = m_CurRole.transform.FindNode ("Bip001 R Hand", true).gameObject;
			prefabsPath = string.Format ("skipoles/ski_poles_{0:D3}", _index);

			m_curEquipment_skipoles = TallenorLoad.Instantiate(prefabsPath, m_CurRole.transform);

			m_curEquipment_skipoles.tag = "skipoles";

			yield return new WaitForEndOfFrame ();

			bone_l_poles = m_CurRole.transform.FindNode ("bone_l_poles", true).transform;
			bone_l_poles.SetParent (Role_R_Hand.transform);


			bone_l_poles.localPosition = positionOffset_poles_2;

			bone_l_poles.localRotation = Quaternion.Euler (rotationOffset_poles_2);


			bone_r_poles = m_CurRole.transform.FindNode ("bone_r_poles", true).transform;
			bone_r_poles.SetParent (Role_L_Hand.transform);
			bone_r_poles.localPosition = positionOffset_poles;

			bone_r_poles.localRotation = Quaternion.Euler (rotationOffset_poles);


			gameStateModel.IsHasSkipoles = true;
			gameStateModel.SkiPolesDressIndex = _index;
		}



		/// <summary>
		/// Destroys the skis and both board bones if present; the saved state is not changed.
		/// </summary>
		public void RemoveSki(){
			if (m_curEquipment_skis != null) {
				Destroy (m_curEquipment_skis);
			}

			if (bone_l_board != null) {
				Destroy (bone_l_board.gameObject);
			}

			if (bone_r_board != null) {
				Destroy (bone_r_board.gameObject);
			}
		}

		/// <summary>
		/// Does the same for the poles and both pole bones, again without touching the saved state.
		/// </summary>
		public void RemoveSkipoles(){
			if (m_curEquipment_skipoles != null) {
				Destroy (m_curEquipment_skipoles);
			}

			if (bone_l_poles != null) {
				Destroy (bone_l_poles.gameObject);
			}

			if (bone_r_poles != null) {
				Destroy (bone_r_poles.gameObject);
			}
		}
		#endregion
	}
}
