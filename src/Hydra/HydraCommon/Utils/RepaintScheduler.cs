/*
 * Keeps a hidden singleton, obtained through the base singleton's Instantiate, alongside a static
 * repaint request. RepaintAllViews makes sure the instance exists and raises s_RepaintAll, and the
 * next OnEditorUpdate clears it. The instance's GameObject is marked HideAndDontSave, so it is
 * neither shown nor saved with the scene.
 */
using System;
using UnityEngine;
using Hydra.HydraCommon.Abstract;
using Object = UnityEngine.Object;

namespace Hydra.HydraCommon.Utils
{
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    public class RepaintScheduler : SingletonHydraMonoBehaviour<RepaintScheduler>
    {
        private static bool s_RepaintAll;

        protected RepaintScheduler()
        {
        }

        public static RepaintScheduler instance
        {
            // Every access goes through Instantiate, so the hide flags are applied again each
            // time.
            get { return Instantiate(); }
        }

        protected override void OnEditorUpdate()
        {
            base.OnEditorUpdate();
            if (s_RepaintAll)
            {
                s_RepaintAll = false;
            }
       }

        public static void RepaintAllViews()
        {
            RepaintScheduler.Instantiate();
            s_RepaintAll = true;
        }

        public new static RepaintScheduler Instantiate()
        {
            RepaintScheduler scheduler = SingletonHydraMonoBehaviour<RepaintScheduler>.Instantiate();
            scheduler.gameObject.hideFlags = HideFlags.HideAndDontSave;
            return scheduler;
        }
    }
}
