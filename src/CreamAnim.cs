/*
 * On start, reveals the object's material by tweening its _Cutoff from 1 to 0 over AnimTime. At
 * the same time it moves the first child's particle system from _startposy to _endposy along local
 * Z and plays a click sound. The particles are hidden once AnimTime has passed.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

    public class CreamAnim : MonoBehaviour
    {
        private Material targetMaterial;
        private ParticleSystem creameffct;

        [SerializeField] private float _startposy;
        [SerializeField] private float _endposy;
        [SerializeField] private float AnimTime;

        void Start()
        {
            // Renderer.material gives this renderer its own material instance, so the cutoff
            // change does not affect other objects sharing the material.
            targetMaterial = GetComponent<Renderer>().material;
            creameffct = transform.GetChild(0).GetComponent<ParticleSystem>();
            // The value goes on local Z, the same axis the tween in ShowCreamAnim moves along.
            creameffct.transform.SetLocal_Z(_startposy);
            UpdateMaterialCutoff(1f);
            StartCoroutine(ShowCreamAnim());
        }

        IEnumerator ShowCreamAnim()
        {
            LeanTween.moveLocalZ(creameffct.gameObject, _endposy, AnimTime);
            LeanTween.value(gameObject, UpdateMaterialCutoff, 1f, 0f, AnimTime);
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_17, false);
            yield return new WaitForSeconds(AnimTime);
            creameffct.gameObject.SetActive(false);
        }

        void UpdateMaterialCutoff(float value)
        {
            targetMaterial.SetFloat("_Cutoff", value);
        }
    }
