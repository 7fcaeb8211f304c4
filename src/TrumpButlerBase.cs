/*
 * BepInEx entry point that loads the mod's asset bundle and, if it yields the prefab, applies the
 * Harmony patches in this assembly. Awake records the plugin's file path and creates the log
 * source before LoadAssets, which needs both. The loaded prefab and clips sit in public static
 * fields that TrumpController reads when each butler starts.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace TrumpButler
{
    [BepInPlugin(modGUID, modName, modVersion)]
    public class TrumpButlerBase : BaseUnityPlugin
    {
        private const string modGUID = "RalriTra.TrumpButler";
        private const string modName = "TrumpButler";
        private const string modVersion = "1.0.0";
        /// <summary>
        /// Harmony instance keyed by the plugin GUID; PatchAll in Awake uses it to apply every
        /// [HarmonyPatch] class in this assembly.
        /// </summary>
        private readonly Harmony harmony = new Harmony(modGUID);

        /// <summary>
        /// Keeps the first plugin instance; a later Awake leaves it unchanged but still reloads the
        /// assets.
        /// </summary>
        private static TrumpButlerBase Instance;
        public static ManualLogSource mls;

        public static AssetBundle TrumpButlerAssets;
        public static GameObject TrumpPrefab;
        public static AudioClip Ambient;
        public static AudioClip MurderMusic;
        public static AudioClip Death;
        public static AudioClip Hurt;
        public static AudioClip Angry;
        public static AudioClip Chatter1;
        public static AudioClip Chatter2;
        public static AudioClip Chatter3;
        public static Material[] TrumpMaterials;
        public static string modDir;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            modDir = Info.Location;

            mls = BepInEx.Logging.Logger.CreateLogSource(modGUID);

            LoadAssets();

            mls.LogInfo("TrumpButler is awake");       
            
            // Patching is skipped if LoadAssets left the prefab null, so the butler stays as it is.
            if (TrumpPrefab != null) harmony.PatchAll(Assembly.GetExecutingAssembly());
        }

        private static void LoadAssets()
        {
            //Load Asset Bundle
            try
            {
                // The bundle is looked up beside the plugin DLL. If loading returns null instead
                // of throwing, the first LoadAsset below throws, the second catch logs it and
                // TrumpPrefab stays null, so Awake skips patching.
                TrumpButlerAssets = AssetBundle.LoadFromFile(Path.Combine(Path.GetDirectoryName(modDir), "trumpbundle"));
            } catch (System.Exception e)
            {
                mls.LogError($"AssetBundle failed to load -- {e.Message}");
                // Returning here leaves every asset field null, which also means no patches are
                // applied.
                return;
            }

            //Load Assets From Bundle
            try
            {
                // Loaded first, so an exception on a later clip still leaves the prefab set and
                // the patches applied, with the remaining clips null.
                TrumpPrefab = TrumpButlerAssets.LoadAsset<GameObject>("Trump.prefab");
                Ambient = TrumpButlerAssets.LoadAsset<AudioClip>("GodBless.ogg");
                MurderMusic = TrumpButlerAssets.LoadAsset<AudioClip>("MURICA.ogg");
                Death = TrumpButlerAssets.LoadAsset<AudioClip>("DiedLikeADog.ogg");
                Hurt = TrumpButlerAssets.LoadAsset<AudioClip>("SmallLoan.ogg");
                Angry = TrumpButlerAssets.LoadAsset<AudioClip>("GetThoseLightsOff.ogg");
                Chatter1 = TrumpButlerAssets.LoadAsset<AudioClip>("AllBS.ogg");
                Chatter2 = TrumpButlerAssets.LoadAsset<AudioClip>("FakeNews.ogg");
                Chatter3 = TrumpButlerAssets.LoadAsset<AudioClip>("WinMore.ogg");
                mls.LogInfo("Trump Assets Loaded");
            }
            catch (System.Exception e)
            {
                mls.LogError($"Failed to load assets -- {e.Message}");
            }
        }
    }
}
