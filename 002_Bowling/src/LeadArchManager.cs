/*
 * Keeps leaderboard and achievement progress, saving both through CrossPrefs and PlayerPrefs under
 * index-based keys. It pushes achievement progress to GameCenter and AchivementManager. A positive
 * update field is pending progress and a negative one requests a reset. updateArchivements folds
 * these into stored progress, reports a percentage and saves. A stored value of ARCH_COMPLITE
 * marks an achievement as finished. A perfect-game session is also kept, capped at
 * GAMES_IN_SESSION_GUI games.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Models;
using Client.Core;
using Managers;
using Receiver;

public class LeadArchManager : MonoBehaviour {
    public string prefix;
    public string prefixArch;
    [HideInInspector]
    public List<Archivement> arr;
    public Leaderboard[] leaderboards;
    public Archivement[] archivements;
    /// <summary>
    /// Stored in currentProgress to mark completion, so a finished achievement is recognised on
    /// later runs without checking toReach.
    /// </summary>
    private int ARCH_COMPLITE = 1000000;
    /// <summary>
    /// Indices into archivements. Entries 1 to 12 hold the strike runs (a run of n strikes is
    /// entry n), so the named achievements sit around them.
    /// </summary>
    public enum Achivement
    {
        FIRST_SPARE = 0,
        FIRST_SPLIT_WITH_SPARE = 13,
        ALL_DIF1_SPLITS,
        ALL_DIF2_SPLITS,
        ALL_DIF3_SPLITS,
        ALL_DIF4_SPLITS,
        FIRST_MATCH_WIN,
        FIVE_GAME_WITHOUT_LOSS,
        MATCH_WIN_COUNT_1,
        MATCH_WIN_COUNT_2,
        MATCH_WIN_COUNT_3,
        MATCH_WIN_COUNT_4,
        MATCH_WIN_COUNT_5,
        MATCH_WIN_COUNT_6,
        MATCH_WIN_COUNT_7
    }
    public void Start() {
    
        // Keys use the array index, so reordering leaderboards or archivements in the editor makes
        // each entry load another entry's saved state.
        for(int i=0;i<leaderboards.Length;i++){
            leaderboards[i].loadState("leader_"+i+"_");
        }
        for(int i=0;i<archivements.Length;i++){
            archivements[i].loadState("arch_"+i+"_");
        }

        PlayerReceiver.plyLoginSuccessfully += HandleplyLoginSuccessfully;
    }

    public void OnDisable() {
        PlayerReceiver.plyLoginSuccessfully -= HandleplyLoginSuccessfully;
    }

    void HandleplyLoginSuccessfully (int p_id, string pass) {
    }
    
    public void UpdateLeaderboards(List<Game> games) {
    
    
    }
    
    
    [System.Serializable]
    public class Leaderboard {
        public string id;
        [HideInInspector]
        public int scoreToAdd;
        [HideInInspector]
        public int lastScore;
        [HideInInspector]
        public int localScore;
        [HideInInspector]
        public int reportedNumber;
        public bool incremental;
        public void loadState(string s) {
            // With s = "leader_0_", the keys become "leader_0__lastScore" and so on. localScore
            // alone is read from PlayerPrefs.
            scoreToAdd = 0;
            lastScore = CrossPrefs.GetInt(s+"_lastScore",0);
            reportedNumber = CrossPrefs.GetInt(s+"_repNum",0);
            localScore = PlayerPrefs.GetInt(s + "_localScore",0);
        }
        public void saveState(string s) {
            CrossPrefs.SetInt(s+"_lastScore",lastScore);
            CrossPrefs.SetInt(s+"_repNum",reportedNumber);
            PlayerPrefs.SetInt(s + "_localScore", localScore);
        }
    }
    
    [System.Serializable]
    public class Archivement {
        public string name;       
        public string AndroidID;
        public int toReach;  
        [HideInInspector]
        public int currentProgress;
        [HideInInspector]
        public int update;
        public bool updateProgress;
        public bool incremantal;
        public string reachedDesc;
        public string shortDesc;

        public void loadState(string s) {
            // Only currentProgress is saved, so a pending update always starts at zero.
            update = 0;
            currentProgress = CrossPrefs.GetInt(s+"_progress",0);
        }
        public void saveState(string s) {
            CrossPrefs.SetInt(s+"_progress",currentProgress);
        }
    }
    
    
    
    /// <summary>
    /// Linear search by name. It returns the first match, or null when none matches.
    /// </summary>
    public Archivement getArchivement(string archId) {
        for(int i=0;i<archivements.Length;i++) {
            if (archivements[i].name == archId) {
                return archivements[i];
            }
        }
        return null;
    }
    
    public void savePerfectGame(List<Game> games) {
        GameSession session = new GameSession();
        session.loadSessionFull(HistoryWndManager.perfectGame);
        // Drops the first stored game when the session is full, then appends the last game of
        // games. An empty games list makes the index -1 and throws.
        if (session.Count() == InfoScreenManager.GAMES_IN_SESSION_GUI) 
            session.removeOneGame(session.getSessionGames()[0]);
        session.copyGameToSession(games[games.Count - 1]);
        session.saveSessionFull(HistoryWndManager.perfectGame);
    
    }

    public void updateArchivements() {
        arr = new List<Archivement>();

        Debug.Log(archivements.Length);
        for(int i=0;i<archivements.Length;i++) {
            Archivement arch = archivements[i];
            int curLocal = arch.currentProgress;

            // Finished achievements are reported at 100% again on every call, and any pending
            // update is discarded.
            if(curLocal == ARCH_COMPLITE){

                string archAID1 = string.Empty;
                archAID1 = arch.AndroidID;
                GameCenter.reportProgress(archAID1, 100f);
                // AchivementManager gets one-based ids, so archivements[0] is reported as 1.
                Managers.AchivementManager.SetAchivementsClient(i+1,100);
                arch.update = 0;
                
            }else{
                if (arch.update > 0) {
                    Debug.Log(arch.name+" "+ arch.update);
                    // Incremental achievements add the pending amount to stored progress.
                    // Otherwise update alone becomes the new progress. For example, toReach 10,
                    // progress 4 and update 3 give 7, reported as 70.
                    if (arch.incremantal) {
                        arch.update += curLocal;
                    }
                    if (arch.update >= arch.toReach) {
                        arch.currentProgress = ARCH_COMPLITE;

                        string archAID = string.Empty;
                        archAID = arch.AndroidID;
                        GameCenter.reportProgress(archAID, 100f);

                        arr.Add(arch);

                        Managers.AchivementManager.SetAchivementsClient(i+1,100);
                    }else{
                        arch.currentProgress = arch.update;
                        float num100 = ((float)arch.update*100);
                        num100 /= (float)arch.toReach;

                        string archAID = string.Empty;
                        archAID = arch.AndroidID;
                        GameCenter.reportProgress(archAID, num100);

                        arr.Add(arch);
                        Managers.AchivementManager.SetAchivementsClient(i+1,num100);
                    }
                    
                    arch.saveState("arch_"+i+"_");

                } 
                // A negative pending update resets progress to zero and reports 0%.
                if (arch.update < 0) {

                    string archAID = string.Empty;
                    archAID = arch.AndroidID;
                    GameCenter.reportProgress(archAID, 0);
                    arch.currentProgress = 0;
                    arch.saveState("arch_"+i+"_");
                }

                // Cleared so each pending amount is applied only once.
                arch.update = 0;
            }
        }

    }
}
