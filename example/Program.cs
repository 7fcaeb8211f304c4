// The host's part: loads the plug-in as the loader would, then raises each word's game event on every butler and runs one frame.
using GameNetcodeStuff;
using UnityEngine;

new GameObject { name = "Plugins" }.AddComponent<TrumpButler.TrumpButlerBase>();
var butlers = new List<ButlerEnemyAI>();
var events = new Dictionary<string, Action<ButlerEnemyAI>>
{
    ["walk"] = b => b.transform.position = b.transform.position with { x = b.transform.position.x + 1 },
    ["angry"] = b => b.currentBehaviourStateIndex = 2,
    ["calm"] = b => b.currentBehaviourStateIndex = 0,
    ["stab"] = b => b.stabBloodParticle.Play(),
    ["sweep"] = b => b.AnimationEventB(),
    ["die"] = b => b.isEnemyDead = true,
    ["wait"] = b => { },
};
bool Shows(Component model) => model != null && model.GetComponentsInChildren<Renderer>().Any(r => r.enabled);
foreach (var word in args)
{
    // The stab particle is a one-shot: it plays for the frame of its event only.
    butlers.ForEach(b => b.stabBloodParticle.Stop());
    if (word == "spawn") butlers.Add(new GameObject { name = "Butler" }.AddComponent<ButlerEnemyAI>());
    else if (events.TryGetValue(word, out var raise)) butlers.ForEach(raise);
    else { Console.WriteLine($"unknown word skipped: {word}"); continue; }
    MonoBehaviour.RunFrame();
    foreach (var b in butlers)
    {
        var trump = b.GetComponentsInChildren<Animator>().FirstOrDefault();
        Console.WriteLine($"{word}: butler model {Shows(b.transform.Find("MeshContainer"))}, trump model {Shows(trump)}, " +
            $"ambience {b.ambience1.clip?.name} {b.ambience1.maxDistance}, murder music {ButlerEnemyAI.murderMusicAudio.clip?.name}, " +
            $"creatureSFX {b.creatureSFX.clip?.name} playing {b.creatureSFX.isPlaying}, isWalking {trump?.GetBool("isWalking")} " +
            $"isAngry {trump?.GetBool("isAngry")} isStabbing {trump?.GetBool("isStabbing")} isDead {trump?.GetBool("isDead")}");
    }
}
