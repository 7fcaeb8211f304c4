/*
 * Harmony hooks on ButlerEnemyAI: a Start postfix attaches a TrumpController to each butler, and
 * an AnimationEventB prefix cuts off creatureSFX while it plays a sweep clip.
 */
using GameNetcodeStuff;
using HarmonyLib;
using System.Linq;
using UnityEngine;

namespace TrumpButler.Patches
{
    [HarmonyPatch]
    class ButlerPatch
    {
        [HarmonyPatch(typeof(ButlerEnemyAI), "Start")]
        [HarmonyPostfix]
        private static void addController(ButlerEnemyAI __instance)
        {
            __instance.gameObject.AddComponent<TrumpController>();
            TrumpButlerBase.mls.LogInfo("Trump Instantiated");
        }

        [HarmonyPatch(typeof(ButlerEnemyAI), "AnimationEventB")]
        [HarmonyPrefix]
        private static void AnimationEventB(ButlerEnemyAI __instance)
        {
            // Once LoadAudio has run, broomSweepSFX holds the three chatter clips, so this
            // silences them before the original event runs.
            if (__instance.creatureSFX.isPlaying && __instance.broomSweepSFX.Contains(__instance.creatureSFX.clip))
            {
                __instance.creatureSFX.Stop();
            }
        }
    }
}
