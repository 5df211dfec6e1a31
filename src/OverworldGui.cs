/*
 * Pressing Escape calls CloseGui, which is empty here and meant to be overridden by each screen.
 */
using UnityEngine;

public class OverworldGui : MonoBehaviour
    {
        public virtual void CloseGui()
        {
        }

        public void OnDestroy()
        {
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseGui();
            }
        }
    }
