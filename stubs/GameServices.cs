// Stand-in for the game-services plugin (VoxelBusters.NativePlugins): a plain sign-in and
// achievements service held in memory, not the platform's. Sign-in always succeeds; it keeps the
// highest percentage reported for each achievement and answers with those reported.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins {
    public static class NPBinding {
        /// <summary>A test may put a new service here for a clean start.</summary>
        public static GameServices GameServices = new GameServices();
    }

    public class GameServices {
        public delegate void LoadAchievementsCompletion(Achievement[] achievements, string error);
        public delegate void LoadAchievementDescriptionsCompletion(AchievementDescription[] descriptions, string error);
        public delegate void ShowViewCompletion(string error);

        readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public LocalUser LocalUser { get; } = new LocalUser();

        public void ReportProgressWithGlobalID(string globalID, double percentageCompleted, Achievement.ReportProgressCompletion onCompletion) {
            progress[globalID] = progress.TryGetValue(globalID, out double before) && before > percentageCompleted ? before : percentageCompleted;
            onCompletion(true, null);
        }

        public void LoadAchievements(LoadAchievementsCompletion onCompletion) {
            onCompletion(progress.Select(pair => new Achievement { GlobalIdentifier = pair.Key, PercentageCompleted = pair.Value }).ToArray(), null);
        }

        public void LoadAchievementDescriptions(LoadAchievementDescriptionsCompletion onCompletion) {
            // Descriptions exist here only for achievements already reported, each with nothing
            // but its identifier, whereas the platform's service describes every achievement the
            // game defines.
            onCompletion(progress.Keys.Select(id => new AchievementDescription { GlobalIdentifier = id }).ToArray(), null);
        }

        /// <summary>
        /// Writes the progress to the log in place of the platform's achievements screen.
        /// </summary>
        public void ShowAchievementsUI(ShowViewCompletion onCompletion) {
            Debug.Log("Achievements: " + (progress.Count == 0 ? "none yet" : string.Join(", ", progress.Select(pair => pair.Key + " " + pair.Value + "%"))));
            onCompletion(null);
        }
    }

    public class LocalUser {
        public delegate void AuthenticationCompletion(bool success, string error);

        public bool IsAuthenticated { get; private set; }

        public void Authenticate(AuthenticationCompletion onCompletion) {
            IsAuthenticated = true;
            onCompletion(true, null);
        }

        public void SignOut(AuthenticationCompletion onCompletion) {
            IsAuthenticated = false;
            onCompletion(true, null);
        }
    }

    public class Achievement {
        public delegate void ReportProgressCompletion(bool success, string error);

        public string GlobalIdentifier;
        public double PercentageCompleted;
        public bool Completed { get { return PercentageCompleted >= 100; } }

        public override string ToString() { return GlobalIdentifier + " " + PercentageCompleted + "%"; }
    }

    public class AchievementDescription {
        public string GlobalIdentifier;

        public override string ToString() { return GlobalIdentifier; }
    }
}
