/*
 * Maps each MsgSaveTag to a fixed persistence key and passes reads and writes to PlayerUtils, with
 * one switch per value type. Integer tags go through getInt and save(tag, int), and string tags go
 * through getString and save(tag, string). A tag sent to the other type's method matches no case,
 * so a read returns 0 or "" and a write stores nothing. The key literals in the read and write
 * switches must stay identical, because a value saved under one spelling is only found again under
 * that same spelling.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// Every member is static and holds no state; all storage is done inside PlayerUtils.
/// </summary>
public class MsgSaveManager
{
    /// <summary>
    /// Looks up the key for an integer tag and returns whatever PlayerUtils.GetInt yields for it.
    /// Every tag handled here is also written by save(tag, int) under the same key, so the two
    /// switches round-trip.
    /// </summary>
    public static int getInt(MsgSaveTag tag)
    {
        switch (tag)
        {
            // This is the only tag whose key differs from its name: save(nCurVersion, 3) writes
            // "current_version", and getInt(nCurVersion) reads from that same key.
            case MsgSaveTag.nCurVersion:
                return PlayerUtils.GetInt("current_version");
            // From here on, each key string is the tag's own name.
            case MsgSaveTag.nScoreHistoryMax:
                return PlayerUtils.GetInt("nScoreHistoryMax");
            case MsgSaveTag.nPKBossJackRemain:
                return PlayerUtils.GetInt("nPKBossJackRemain");
            case MsgSaveTag.nChaseRunRemain:
                return PlayerUtils.GetInt("nChaseRunRemain");
            case MsgSaveTag.nChaseRunTurnCardNum:
                return PlayerUtils.GetInt("nChaseRunTurnCardNum");
            case MsgSaveTag.nDayOfYear:
                return PlayerUtils.GetInt("nDayOfYear");
            case MsgSaveTag.nEnterGameTime:
                return PlayerUtils.GetInt("nEnterGameTime");
            case MsgSaveTag.nDeadTime:
                return PlayerUtils.GetInt("nDeadTime");
            case MsgSaveTag.nResurectTime:
                return PlayerUtils.GetInt("nResurectTime");
            case MsgSaveTag.nMainUIExistNum:
                return PlayerUtils.GetInt("nMainUIExistNum");
            // Only this read passes an explicit fallback of 1. An unsaved mark therefore reads as
            // 1, while the other cases use the fallback of the one-argument overload, which
            // PlayerUtils decides.
            case MsgSaveTag.nPetChooseUIMark:
                return PlayerUtils.GetInt("nPetChooseUIMark",1);   
            case MsgSaveTag.nRoleUIGuideStep:
                return PlayerUtils.GetInt("nRoleUIGuideStep");   
            case MsgSaveTag.nOpenEggUIExistNum:
                return PlayerUtils.GetInt("nOpenEggUIExistNum");               
            // Tags starting with b are still stored and read as plain ints, and nothing here
            // limits them to 0 or 1.
            case MsgSaveTag.bCheckPetUIMark:
                return PlayerUtils.GetInt("bCheckPetUIMark");      
            case MsgSaveTag.nPlayerGameCount:
                return PlayerUtils.GetInt("nPlayerGameCount");  
            case MsgSaveTag.bHasPlayGameOverBox:
                return PlayerUtils.GetInt("bHasPlayGameOverBox");  
            case MsgSaveTag.bHasBoughtRwdLibao:
                return PlayerUtils.GetInt("bHasBoughtRwdLibao");  
            case MsgSaveTag.bHasBoughtMumLibao:
                return PlayerUtils.GetInt("bHasBoughtMumLibao");  
            case MsgSaveTag.nShowRwdNumEveryday:
                return PlayerUtils.GetInt("nShowRwdNumEveryday");  
            case MsgSaveTag.nTotalDistance:
                return PlayerUtils.GetInt("nTotalDistance");  
            case MsgSaveTag.nTotalDucks:
                return PlayerUtils.GetInt("nTotalDucks");  
            case MsgSaveTag.nTotalCollectCoins:
                return PlayerUtils.GetInt("nTotalCollectCoins");  
            case MsgSaveTag.nTotalCostCoins:
                return PlayerUtils.GetInt("nTotalCostCoins");  
            case MsgSaveTag.nTotalPKJack:
                return PlayerUtils.GetInt("nTotalPKJack");  
            case MsgSaveTag.nTotalPKJackOK:
                return PlayerUtils.GetInt("nTotalPKJackOK");  
            case MsgSaveTag.nTotalChaseRun:
                return PlayerUtils.GetInt("nTotalChaseRun");  
            case MsgSaveTag.nTotalChaseRunOK:
                return PlayerUtils.GetInt("nTotalChaseRunOK");                  
            case MsgSaveTag.nPetOwnNum:
                return PlayerUtils.GetInt("nPetOwnNum");
            case MsgSaveTag.bIsMute:
                return PlayerUtils.GetInt("bIsMute");
            case MsgSaveTag.bHasMaxLevelRole:
                return PlayerUtils.GetInt("bHasMaxLevelRole");
            case MsgSaveTag.bHasRole3:
                return PlayerUtils.GetInt("bHasRole3");
            case MsgSaveTag.bShowTurnCardUI:
                return PlayerUtils.GetInt("bShowTurnCardUI");
            case MsgSaveTag.bShowedVIPUI:
                return PlayerUtils.GetInt("bShowedVIPUI");
            case MsgSaveTag.bShowedActivityUI:
                return PlayerUtils.GetInt("bShowedActivityUI");   
            case MsgSaveTag.bTurnedCard:
                return PlayerUtils.GetInt("bTurnedCard");   
            case MsgSaveTag.bShowedUpGradeHand:
                return PlayerUtils.GetInt("bShowedUpGradeHand");   
            case MsgSaveTag.bGetAllCardOnce:
                return PlayerUtils.GetInt("bGetAllCardOnce");  
            case MsgSaveTag.bHidePKBossTutorial:
                return PlayerUtils.GetInt("bHidePKBossTutorial");                            
        }
        // Reached for any tag not listed above, including the string tags, so this 0 cannot be
        // told apart from a stored 0.
        return 0;
    }

    /// <summary>
    /// Returns the stored text for one of the four string tags. It passes "" as the fallback, so a
    /// key that was never saved reads as an empty string.
    /// </summary>
    public static string getString(MsgSaveTag tag)
    {
        switch (tag)
        {
            // The string keys match their tag names exactly and must agree with the keys used in
            // save(tag, string).
            case MsgSaveTag.sCompleteTaskNumers:
            {
                return PlayerUtils.GetString("sCompleteTaskNumers", "");
            }
            case MsgSaveTag.sDateOfEnterGameFirst:
            {
                return PlayerUtils.GetString("sDateOfEnterGameFirst", "");
            }
            case MsgSaveTag.sTaskDaily:
            {
                return PlayerUtils.GetString("sTaskDaily", "");
            }
            case MsgSaveTag.sMeritTaskState:
            {
                return PlayerUtils.GetString("sMeritTaskState", "");
            }
        }
        // Integer tags and any unlisted tag fall through to "", the same value an unsaved string
        // key gives.
        return "";
    }

    /// <summary>
    /// Handles no tag: whatever is passed, the result is 0.0f and nothing is read from storage.
    /// </summary>
    public static float getFloat(MsgSaveTag tag)
    {
        return 0.0f;
    }

    /// <summary>
    /// Writes sValue under the key for one of the four string tags. For any other tag the switch
    /// matches nothing, and the call returns without storing, logging or raising an error.
    /// </summary>
    public static void save(MsgSaveTag tag, string sValue)
    {
        switch (tag)
        {
            case MsgSaveTag.sCompleteTaskNumers:
            {
                // Uses the same key that getString reads, which is what lets the stored text be
                // found again.
                PlayerUtils.Save("sCompleteTaskNumers", sValue);
                break;
            }
            case MsgSaveTag.sDateOfEnterGameFirst:
            {
                PlayerUtils.Save("sDateOfEnterGameFirst", sValue);
                break;
            }
            case MsgSaveTag.sTaskDaily:
            {
                PlayerUtils.Save("sTaskDaily", sValue);
                break;
            }
            case MsgSaveTag.sMeritTaskState:
            {
                PlayerUtils.Save("sMeritTaskState", sValue);
                break;
            }
        }
    }

    /// <summary>
    /// Writes nValue under the key for an integer tag and covers the same tags getInt reads. String
    /// tags and unlisted tags are ignored without notice, so save(sTaskDaily, 5) stores nothing.
    /// </summary>
    public static void save(MsgSaveTag tag, int nValue)
    {
        switch (tag)
        {
            // Paired with the "current_version" read in getInt; renaming the key on only one side
            // would stop saved versions from being found.
            case MsgSaveTag.nCurVersion:
                {
                    PlayerUtils.Save("current_version", nValue);
                    // Each case ends with break, since C# case sections that contain statements
                    // cannot fall through into the next case.
                    break;
                }
            case MsgSaveTag.nScoreHistoryMax:
                {
                    PlayerUtils.Save("nScoreHistoryMax", nValue);
                    break;
                }
            case MsgSaveTag.nEnterGameTime:
                {
                    PlayerUtils.Save("nEnterGameTime", nValue);
                    break;
                }
            case MsgSaveTag.nPKBossJackRemain:
                {
                    PlayerUtils.Save("nPKBossJackRemain", nValue);
                    break;
                }
            case MsgSaveTag.nChaseRunRemain:
                {
                    PlayerUtils.Save("nChaseRunRemain", nValue);
                    break;
                }
            case MsgSaveTag.nChaseRunTurnCardNum:
                {
                    PlayerUtils.Save("nChaseRunTurnCardNum", nValue);
                    break;
                }
            case MsgSaveTag.nDayOfYear:
                {
                    PlayerUtils.Save("nDayOfYear", nValue);
                    break;
                }
            case MsgSaveTag.nDeadTime:
                {
                    PlayerUtils.Save("nDeadTime", nValue);
                    break;
                }
            case MsgSaveTag.nResurectTime:
                {
                    PlayerUtils.Save("nResurectTime", nValue);
                    break;
                }
            case MsgSaveTag.nMainUIExistNum:
                {
                    PlayerUtils.Save("nMainUIExistNum", nValue);
                    break;
                }
            // No default is applied on write; the fallback of 1 in getInt only matters until this
            // case has stored a value.
            case MsgSaveTag.nPetChooseUIMark:
                {
                    PlayerUtils.Save("nPetChooseUIMark", nValue);
                    break;
                }     
            case MsgSaveTag.nRoleUIGuideStep:
                {
                    PlayerUtils.Save("nRoleUIGuideStep", nValue);
                    break;
                }    
            case MsgSaveTag.nOpenEggUIExistNum:
                {
                    PlayerUtils.Save("nOpenEggUIExistNum", nValue);
                    break;
                }                    
            case MsgSaveTag.bCheckPetUIMark:
                {
                    PlayerUtils.Save("bCheckPetUIMark", nValue);
                    break;
                }        
            case MsgSaveTag.nPlayerGameCount:
                {
                    PlayerUtils.Save("nPlayerGameCount", nValue);
                    break;
                }    
            case MsgSaveTag.bHasPlayGameOverBox:
                {
                    PlayerUtils.Save("bHasPlayGameOverBox", nValue);
                    break;
                }    
            case MsgSaveTag.bHasBoughtRwdLibao:
                {
                    PlayerUtils.Save("bHasBoughtRwdLibao", nValue);
                    break;
                }   
            case MsgSaveTag.bHasBoughtMumLibao:
                {
                    PlayerUtils.Save("bHasBoughtMumLibao", nValue);
                    break;
                }   
            case MsgSaveTag.nShowRwdNumEveryday:
                {
                    PlayerUtils.Save("nShowRwdNumEveryday", nValue);
                    break;
                }   
            // Each call passes nValue straight to PlayerUtils.Save with no arithmetic. To keep a
            // running total, the caller must read it with getInt, add to it, and save the sum.
            case MsgSaveTag.nTotalDistance:
                {
                    PlayerUtils.Save("nTotalDistance", nValue);
                    break;
                }   
            case MsgSaveTag.nTotalDucks:
                {
                    PlayerUtils.Save("nTotalDucks", nValue);
                    break;
                }   
            case MsgSaveTag.nTotalCollectCoins:
                {
                    PlayerUtils.Save("nTotalCollectCoins", nValue);
                    break;
                }   
            case MsgSaveTag.nTotalCostCoins:
                {
                    PlayerUtils.Save("nTotalCostCoins", nValue);
                    break;
                }   
            case MsgSaveTag.nTotalPKJack:
                {
                    PlayerUtils.Save("nTotalPKJack", nValue);
                    break;
                }   
            case MsgSaveTag.nTotalPKJackOK:
                {
                    PlayerUtils.Save("nTotalPKJackOK", nValue);
                    break;
                }   
            case MsgSaveTag.nTotalChaseRun:
                {
                    PlayerUtils.Save("nTotalChaseRun", nValue);
                    break;
                }   
            case MsgSaveTag.nTotalChaseRunOK:
                {
                    PlayerUtils.Save("nTotalChaseRunOK", nValue);
                    break;
                }   
            case MsgSaveTag.nPetOwnNum:
                {   
                    PlayerUtils.Save("nPetOwnNum", nValue);
                    break;
                }
            case MsgSaveTag.bHasMaxLevelRole:
                {
                    PlayerUtils.Save("bHasMaxLevelRole", nValue);
                    break;
                }
            case MsgSaveTag.bIsMute:
                {
                    PlayerUtils.Save("bIsMute", nValue);
                    break;
                }
            case MsgSaveTag.bHasRole3:
                {
                    PlayerUtils.Save("bHasRole3", nValue);
                    break;
                }
            case MsgSaveTag.bShowTurnCardUI:
                {
                    PlayerUtils.Save("bShowTurnCardUI", nValue);
                    break;
                }
            case MsgSaveTag.bShowedVIPUI:
                {
                    PlayerUtils.Save("bShowedVIPUI", nValue);
                    break;
                }
            case MsgSaveTag.bShowedActivityUI:
                {
                    PlayerUtils.Save("bShowedActivityUI", nValue);
                    break;
                }        
            case MsgSaveTag.bTurnedCard:
                {
                    PlayerUtils.Save("bTurnedCard", nValue);
                    break;
                } 
            case MsgSaveTag.bShowedUpGradeHand:
                {
                    PlayerUtils.Save("bShowedUpGradeHand", nValue);
                    break;
                } 
            case MsgSaveTag.bGetAllCardOnce:
                {
                    PlayerUtils.Save("bGetAllCardOnce", nValue);
                    break;
                } 
            // This is the last integer tag. A new integer tag needs a case here and a matching
            // case in getInt; otherwise it is never written and getInt returns 0 for it.
            case MsgSaveTag.bHidePKBossTutorial:
                {
                    PlayerUtils.Save("bHidePKBossTutorial", nValue);
                    break;
                } 
        }
    }
}
