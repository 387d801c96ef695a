/*
 * Sets up the front panel background for the current room or game mode. Each room id maps to one
 * entry of states at index r_id - 1. That entry's objects are switched on, and its colors tint
 * both banners and the overlay image. Sprite sets in backSections are chosen by section type, and
 * fast-track titles get the oil map name. switchTextureTo gives the practice modes a fixed white
 * practice look and hands COMPETE to SetBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FrontPanelHolder : MonoBehaviour {
    /// <summary>
    /// One visual state per room index: obj and objmir are always toggled together, color tints the
    /// banners, grabliColor tints backGrabliHTH, and a null additionalElements array is skipped.
    /// </summary>
    [Serializable]
    public class BackGroundCanvasChanger {
        public GameObject obj;
        public GameObject objmir;
        public Color32 color;
        public Color32 grabliColor;
        public GameObject[] additionalElements;
    }

    [Serializable]
    public struct BackgroundBanner {
        public Image LeftSection;
        public Image MiddleSection;
        public Image RightSection;

        public void ApplyColor(Color c) {
            LeftSection.color = c;
            MiddleSection.color = c;
            RightSection.color = c;
        }

        public void ApplySectionData(FrontPanelHolder.BackgroundSectionData data) {
            LeftSection.sprite = data.LeftSection;
            MiddleSection.sprite = data.MiddleSection;
            RightSection.sprite = data.RightSection;
        }
    }

    [Serializable]
    public struct BackgroundSectionData {
        public FrontPanelHolder.BackgroundSectionType SectionType;
        public Sprite LeftSection;
        public Sprite MiddleSection;
        public Sprite RightSection;
    }

    public BackgroundBanner normalBanner;
    public BackgroundBanner mirrorBanner;
    public List<BackGroundCanvasChanger> states;
    public List<BackgroundSectionData> backSections;
    /// <summary>
    /// Overlay image, tinted per room state and hidden by the practice modes until SetBack enables
    /// it again.
    /// </summary>
    public Image backGrabliHTH;
    /// <summary>
    /// Shown only in practice modes; SetBack hides these when a room is found.
    /// </summary>
    public GameObject[] practiceTitle;
    public Text[] fastTrackTitle;

    public enum BackgroundSectionType {
        Normal,
        Practice,
        FastTrack
    }

    /// <summary>
    /// Looks up the room by BowlingGameManager.roomID, so states needs at least r_id entries for
    /// the matched cases; for example r_id 1 uses states[0].
    /// </summary>
    public void SetBack() {
        // Getting current Room Info
        Models.mdl_Room_Date room = Parser.RoomParser.GetRoomForId(Managers.Bowling.BowlingGameManager.roomID);

        // Checking to see if it exists
        if (room != null) {
            // For practice we need to do changes aswell
            for (int i = 0, length = practiceTitle.Length; i < length; i++) {
                practiceTitle[i].SetActive(false);
            }

            // Calculating background index
            int index = room.r_id - 1;

            // tmp_r is the index used while a match is running. It stays equal to index unless the
            // fast-track condition below swaps in the match's oil value minus one.
            int tmp_r = index;

            // For FastTrack
            if (room.r_oil < 0 && room.r_oil_indication == 1 && Managers.Bowling.BowlingGameManager.MachDate?.isMatchEnded == false) {
                tmp_r = Managers.Bowling.BowlingGameManager.MachDate.oil > 0 ? (Managers.Bowling.BowlingGameManager.MachDate.oil - 1) : index;
            }

            // Disabling previous state
            for (int i = 0, l = states.Count; i < l; i++) {
                states[i].obj.SetActive(false);
                states[i].objmir.SetActive(false);

                if (states[i].additionalElements != null) {
                    for (int j = 0, l2 = states[i].additionalElements.Length; j < l2; j++) {
                        states[i].additionalElements[j].SetActive(false);
                    }
                }
            }

            // Current Back Section
            var usedSection = BackgroundSectionType.Normal;
            var fastTrackMapName = string.Empty;
            var top = 0;

            switch (room.r_id) {
                // Normal example
                case 1://HTH
                case 2://Decus
                case 3://Oxford
                case 4://Finesse
                case 5://Natty Bom
                case 6://ADN
                case 7://Velocity
                case 8://Detonation
                case 9://FireNice
                case 10://NumberOne
                    usedSection = BackgroundSectionType.Normal;
                    fastTrackMapName = string.Empty;
                    top = index;
                    
                    // Applying normal state
                    for (int i = 0, l = states.Count; i < l; i++) {
                        // Exactly one state, the room's own index, is shown with its extra
                        // elements.
                        bool enable = i == index;
                        
                        states[i].obj.SetActive(enable);
                        states[i].objmir.SetActive(enable);

                        if (states[i].additionalElements != null) {
                            for (int j = 0, l2 = states[i].additionalElements.Length; j < l2; j++) {
                                states[i].additionalElements[j].SetActive(enable);
                            }
                        }
                    }
                    
                    // Banner colors
                    normalBanner.ApplyColor(states[top].color);
                    mirrorBanner.ApplyColor(states[top].color);
                    
                    // Background overlay color
                    backGrabliHTH.color = states[top].grabliColor;
                    
                    break;
                
                case 11://AHT
                    usedSection = BackgroundSectionType.Normal;
                    fastTrackMapName = string.Empty;
                    // During a running match the banner and overlay colors follow tmp_r; otherwise
                    // they follow the room index.
                    top = Managers.Bowling.BowlingGameManager.MachDate?.isMatchEnded == false ? tmp_r : index;

                    // Applying normal state
                    for (int i = 0, l = states.Count; i < l; i++) {
                        // Extra elements follow the room index, while obj and objmir follow tmp_r
                        // only during a running match and are all hidden afterwards. Example:
                        // index 10 and tmp_r 3 show states[3].obj and states[10]'s extra elements,
                        // and the colors come from states[3].
                        bool additional = i == index;
                        bool enable = Managers.Bowling.BowlingGameManager.MachDate?.isMatchEnded == false ? i == tmp_r : false;
                        
                        states[i].obj.SetActive(enable);
                        states[i].objmir.SetActive(enable);

                        if (states[i].additionalElements != null) {
                            for (int j = 0, l2 = states[i].additionalElements.Length; j < l2; j++) {
                                states[i].additionalElements[j].SetActive(additional);
                            }
                        }
                    }
                    
                    // Banner colors
                    normalBanner.ApplyColor(states[top].color);
                    mirrorBanner.ApplyColor(states[top].color);
                    
                    // Background overlay color
                    backGrabliHTH.color = states[top].grabliColor;
                    
                    break;
                
                case 12://Hit'nHope
                    usedSection = BackgroundSectionType.Normal;
                    fastTrackMapName = string.Empty;
                    top = index;

                    // Applying normal state
                    for (int i = 0, l = states.Count; i < l; i++) {
                        bool enable = i == index;
                        
                        states[i].obj.SetActive(enable);
                        states[i].objmir.SetActive(enable);

                        if (states[i].additionalElements != null) {
                            for (int j = 0, l2 = states[i].additionalElements.Length; j < l2; j++) {
                                states[i].additionalElements[j].SetActive(enable);
                            }
                        }
                    }
                    
                    // Banner colors
                    normalBanner.ApplyColor(states[top].color);
                    mirrorBanner.ApplyColor(states[top].color);
                    
                    // Background overlay color
                    backGrabliHTH.color = states[top].grabliColor;
                    
                    break;
                
                // Fast track example
                case 13://FastTrack
                    usedSection = BackgroundSectionType.FastTrack;
                    // tmp_r also indexes GameParams.oilMaps, so it must be in range there. Oil 1
                    // reads oilMaps[0]; if the fast-track condition failed, tmp_r is the room
                    // index.
                    fastTrackMapName = Managers.Bowling.BowlingGameManager.MachDate?.isMatchEnded == false ? GameParams.oilMaps[tmp_r].longOilName : string.Empty;
                    top = index;
                    
                    // Applying normal state
                    for (int i = 0, l = states.Count; i < l; i++) {
                        bool enable = i == index;
                        
                        states[i].obj.SetActive(enable);
                        states[i].objmir.SetActive(enable);

                        if (states[i].additionalElements != null) {
                            for (int j = 0, l2 = states[i].additionalElements.Length; j < l2; j++) {
                                states[i].additionalElements[j].SetActive(enable);
                            }
                        }
                    }

                    // Banner colors
                    normalBanner.ApplyColor(states[top].color);
                    mirrorBanner.ApplyColor(states[top].color);

                    // Background overlay color
                    backGrabliHTH.color = states[top].grabliColor;
                    
                    break;
            }
            
            // Fasttrack text...
            for (int i = 0, length = fastTrackTitle.Length; i < length; i++) {
                // The text is written even when empty, which clears a name left from an earlier
                // room.
                fastTrackTitle[i].text = fastTrackMapName;
            }

            // Applying background section
            for (int i = 0, l = backSections.Count; i < l; i++) {
                // If no section has the wanted type, the banner sprites stay unchanged.
                if (backSections[i].SectionType == usedSection) {
                    normalBanner.ApplySectionData(backSections[i]);
                    mirrorBanner.ApplySectionData(backSections[i]);
                    break;
                }
            }

            // Turns the overlay back on after switchTextureTo hid it for a practice mode.
            backGrabliHTH.enabled = true;
        } else {
            // Error Handling...
            Logger.Global.LogInfo("Room data is null!");
        }
    }

    /// <summary>
    /// FUN, TRAIN and HOTSPLITS share the practice look, COMPETE rebuilds the room look, and NONE
    /// or any other value changes nothing.
    /// </summary>
    public void switchTextureTo(GameModes mode) {
        switch (mode) {
            case GameModes.FUN:
            case GameModes.TRAIN:
            case GameModes.HOTSPLITS:
                backGrabliHTH.enabled = false;
                for (int i = 0, length = practiceTitle.Length; i < length; i++) {
                    practiceTitle[i].SetActive(true);
                }

                for (int i = 0, l = states.Count; i < l; i++) {
                    states[i].obj.SetActive(false);
                    states[i].objmir.SetActive(false);

                    if (states[i].additionalElements != null) {
                        for (int j = 0, l2 = states[i].additionalElements.Length; j < l2; j++) {
                            states[i].additionalElements[j].SetActive(false);
                        }
                    }
                }
                
                // Disable FastTrack Title...
                for (int i = 0, length = fastTrackTitle.Length; i < length; i++) {
                    fastTrackTitle[i].text = string.Empty;
                }

                // Practice sprites are shown untinted because white leaves the sprite colors as
                // they are.
                normalBanner.ApplyColor(Color.white);
                mirrorBanner.ApplyColor(Color.white);
                
                // Applying background section
                for (int i = 0, l = backSections.Count; i < l; i++) {
                    if (backSections[i].SectionType == BackgroundSectionType.Practice) {
                        normalBanner.ApplySectionData(backSections[i]);
                        mirrorBanner.ApplySectionData(backSections[i]);
                        break;
                    }
                }
                break;

            case GameModes.COMPETE:
                SetBack();
                break;

            case GameModes.NONE:
                break;
        }
    }
}
