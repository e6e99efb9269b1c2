/*
 * Process-wide mutable settings held in static fields and shared by any code that references
 * Global. The defaults hold until something assigns new values.
 */
using System;
using UnityEngine;

namespace JALMEDEX
{
    public static class Global
    {
        public static string RolePrefabPrefix = "Player/";
        public static int CurRoleLv = 0;
        public static bool IsFirstGoGame = true;
        /// <summary>
        /// These three ratios start at 1, the same defaults as the matching LevelProperty fields.
        /// </summary>
        public static float DisRatio = 1f;
        public static float PerfactRatio = 1f;
        public static float PerfactAddRatio = 1f;
        public static int TeachNum = 3;
        public static bool OpenSignIn = false;
        public static int OpenVideoAds = 0;
        public static int AgainNum = 0;
        /// <summary>
        /// Both times stay at default(DateTime) until they are assigned.
        /// </summary>
        public static DateTime LastTime;
        public static DateTime CurTime;
        public static bool PauseGame = false;
    }
}
