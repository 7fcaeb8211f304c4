/*
 * Swaps a butler's look and sound for the bundled prefab and keeps that prefab's Animator in step
 * with the AI. Start runs once: it fetches the ButlerEnemyAI on the same object and spawns the
 * prefab as its child, then replaces audio, hides the butler's renderers and shows the prefab's
 * meshes, so ButlerAI and Trump must be set before those helpers run. Update then maps AI state,
 * movement and stab particles onto Animator bools each frame, and calls KillTrump once when the AI
 * dies.
 */
using GameNetcodeStuff;
using UnityEngine;

namespace TrumpButler.Patches
{
    // Applied to enemy as monobehaviour
    internal class TrumpController : MonoBehaviour
    {
        private ButlerEnemyAI ButlerAI { get; set; }
        private Animator Animator { get; set; }
        /// <summary>
        /// Static, so each Start overwrites it and it holds the copy from the most recently started
        /// controller.
        /// </summary>
        private static GameObject Trump;

        private bool IsDead {get; set;}
        /// <summary>
        /// Static counter shared by every controller, so Update's creatureSFX stops total at most
        /// ten across all butlers.
        /// </summary>
        private static int Stopped;

        //Fields for position tracking
        private Vector3 prevPosition { get; set;}

        //Load in Custom Audio 
        private void LoadAudio()
        {
            ButlerAI.dieSFX = TrumpButlerBase.Death;
            ButlerAI.broomSweepSFX = new AudioClip[] { TrumpButlerBase.Chatter1, TrumpButlerBase.Chatter2, TrumpButlerBase.Chatter3 };
            // murderMusicAudio is accessed through the type, so this clip change reaches every
            // butler, not just this one.
            ButlerEnemyAI.murderMusicAudio.clip = TrumpButlerBase.MurderMusic;
            ButlerAI.ambience1.clip = TrumpButlerBase.Ambient;
            ButlerAI.ambience1.maxDistance = 20f;
            ButlerAI.enemyType.deathSFX = TrumpButlerBase.Death;
            ButlerAI.enemyType.hitBodySFX = TrumpButlerBase.Hurt;
            TrumpButlerBase.mls.LogInfo("Audio Replaced");
        }

        private void HideButlerModel()
        {
            try
            {
                TrumpButlerBase.mls.LogInfo("Attempting to find butler");
                // If MeshContainer is absent, Find yields null and the call throws; the catch
                // below logs it and the butler stays visible.
                Renderer[] meshes = ButlerAI.transform.Find("MeshContainer").GetComponentsInChildren<Renderer>();
                for (int i = 0; i < meshes.Length; i++)
                {
                    meshes[i].enabled = false;
                }
                for (int i = 0; i < ButlerAI.transform.childCount - 1; i++)
                {
                    TrumpButlerBase.mls.LogInfo($"Index: {i} Name: {ButlerAI.transform.GetChild(i).name}");
                }
                TrumpButlerBase.mls.LogInfo("Butler Hidden");
            } 
            catch (System.Exception e)
            {
                TrumpButlerBase.mls.LogError($"Failed to find Butler Model: {e.Message}");
            }
        }

        private void EnableTrump()
        {
            try
            {
                TrumpButlerBase.mls.LogInfo("Attempting to find butler");
                // Only MeshRenderer components are switched on; other renderer types in the prefab
                // are left as they are.
                MeshRenderer[] meshes = Trump.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < meshes.Length; i++)
                {
                    meshes[i].enabled = true;
                }
                TrumpButlerBase.mls.LogInfo("Butler Hidden");
            }
            catch (System.Exception e)
            {
                TrumpButlerBase.mls.LogError($"Failed to find Trump Model: {e.Message}");
            }
        }

        private void Start()
        {
            TrumpButlerBase.mls.LogInfo("Trump Started");

            // Get Reference to methods and fields of attached enemy AI script
            ButlerAI = GetComponent<ButlerEnemyAI>();

            // Instantiate Trump as child of the butler enemy
            Trump = Instantiate(TrumpButlerBase.TrumpPrefab, ButlerAI.transform.position, Quaternion.identity, ButlerAI.transform);
            Animator = Trump.GetComponent<Animator>();

            LoadAudio();

            HideButlerModel();

            EnableTrump();


        }

        private void Update()
        {
            if (ButlerAI.creatureSFX.isPlaying && Stopped < 10)
            {
                ButlerAI.creatureSFX.Stop();
                Stopped++;
            }
            Animator.SetBool("isAngry", ButlerAI.currentBehaviourStateIndex == 2);
            // Reads the isAngry value just set above, so an angry butler never walks. Example:
            // moving from (0,0,0) to (0,0,1) in a state other than 2 gives true; standing still
            // gives false.
            Animator.SetBool("isWalking", (prevPosition != this.transform.position) && !Animator.GetBool("isAngry"));
            Animator.SetBool("isStabbing", ButlerAI.stabBloodParticle.isPlaying);

            // Stored after the comparison so the next frame compares against this one; on the
            // first frame prevPosition is the zero vector.
            prevPosition = this.transform.position;

            // IsDead is set in KillTrump, so the death animation and sound stop run once.
            if (ButlerAI.isEnemyDead && !IsDead) KillTrump();
         }

        private void KillTrump()
        {
            Animator.SetBool("isAngry", false);
            Animator.SetBool("isDead", true);
            IsDead = true;

            TrumpButlerBase.mls.LogInfo("Trump Died");
            ButlerAI.creatureSFX.Stop();
        }
    }
}
