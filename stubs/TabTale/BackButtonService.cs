// Stand-in for the TabTale framework (not rebuilt): the back button; listeners sit on a stack and a press goes to the top one.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    public interface IBackButtonListener
    {
        bool HandleBackButtonPress();
    }

    public interface IBackButtonService
    {
        void AddListener(IBackButtonListener listener);
        void RemoveListener(IBackButtonListener listener);
        bool PressBackButton();
        void DefaultBackButtonAction();
    }

    public class BackButtonService : IBackButtonService
    {
        readonly List<IBackButtonListener> stack = new List<IBackButtonListener>();

        // How many times the default action (leaving the app) was asked for, for a test to read.
        public int DefaultActionCount { get; private set; }

        public BackButtonService()
        {
            // The device back key (Escape) is read each frame by a hidden object.
            var go = new GameObject("~BackButton");
            Object.DontDestroyOnLoad(go);
            go.AddComponent<BackKeyReader>().service = this;
        }

        public void AddListener(IBackButtonListener listener)
        {
            stack.Remove(listener);
            stack.Add(listener);
        }

        public void RemoveListener(IBackButtonListener listener) { stack.Remove(listener); }

        // A back press: the top listener handles it (returns whether it did); with no listener the default action runs.
        public bool PressBackButton()
        {
            if (stack.Count == 0) { DefaultBackButtonAction(); return false; }
            return stack[stack.Count - 1].HandleBackButtonPress();
        }

        public void DefaultBackButtonAction()
        {
            DefaultActionCount++;
            Debug.Log("BackButtonService: default back action (leave the app)");
        }

        class BackKeyReader : MonoBehaviour
        {
            public BackButtonService service;
            void Update() { if (Input.GetKeyDown(KeyCode.Escape)) service.PressBackButton(); }
        }
    }
}
