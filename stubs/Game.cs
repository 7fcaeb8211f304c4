// Plain stand-in of the game's butler enemy: what the plug-in reads and writes. Its AI is not rebuilt; the host drives it.
using UnityEngine;

namespace GameNetcodeStuff
{
    public class EnemyType
    {
        public AudioClip deathSFX, hitBodySFX;
    }

    public class ButlerEnemyAI : MonoBehaviour
    {
        public static AudioSource murderMusicAudio;
        public AudioSource creatureSFX, ambience1;
        public AudioClip[] broomSweepSFX;
        public AudioClip dieSFX;
        public EnemyType enemyType = new EnemyType();
        public int currentBehaviourStateIndex;
        public ParticleSystem stabBloodParticle;
        public bool isEnemyDead;
        private int sweeps;

        private void Start()
        {
            var model = new GameObject { name = "MeshContainer" };
            model.transform.parent = transform;
            model.AddComponent<MeshRenderer>();
            creatureSFX = gameObject.AddComponent<AudioSource>();
            ambience1 = gameObject.AddComponent<AudioSource>();
            stabBloodParticle = gameObject.AddComponent<ParticleSystem>();
            murderMusicAudio ??= new GameObject { name = "MurderMusic" }.AddComponent<AudioSource>();
            broomSweepSFX = new[] { new AudioClip { name = "BroomSweep" } };
        }

        // The sweep animation's event: the next sweep clip in turn, unless creatureSFX is still playing.
        public void AnimationEventB()
        {
            if (creatureSFX.isPlaying) return;
            creatureSFX.clip = broomSweepSFX[sweeps++ % broomSweepSFX.Length];
            creatureSFX.Play();
        }
    }
}
