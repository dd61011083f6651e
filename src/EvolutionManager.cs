/*
 * Evolves a party Creo into its next form, either by reaching a level threshold or through its
 * strongest element bias. Evolve picks the route, GetEvolutionCreo resolves the target ID, and
 * applyEvolution updates the data, save and party object. EvolutionAnimation then plays a reverse
 * summon followed by a summon of the new form.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EvolutionManager
{
  static EvolutionManager instance;
  public EvolutionManager()
  {
  }
  public static EvolutionManager GetInstance()
  {
    if (instance == null)
    {
      instance = new EvolutionManager();
    }

    return instance;
  }

  /// <summary>
  /// Level evolution takes precedence, and element evolution is tried only when the level route
  /// fails. When neither applies, the call does nothing.
  /// </summary>
  public void Evolve(Creo pCreo, int pPosition)
  {
    if (CanEvolveByLevel(pCreo))
    {
      ECreo_ID evoCreo = GetEvolutionCreo(pCreo, EEvolution_Type.LEVEL);
      applyEvolution(pCreo, evoCreo, pPosition);
    }
    else if(CanEvolveByElement(pCreo, pCreo.GetHighestElementBias()))
    {
      ECreo_ID evoCreo = GetEvolutionCreo(pCreo, EEvolution_Type.ELEMENT);
      applyEvolution(pCreo, evoCreo, pPosition);
    }
  }
  public bool CanEvolveByLevel(Creo pCreo)
  {
    // Only the first key in the collection's enumeration order is compared. For example, keys {16,
    // 32} with level 20 give true.
    List<int> evolveLevels = new List<int>(pCreo.GetData().EvolutionList.Keys);
    if (evolveLevels.Count > 0 && pCreo.level >= evolveLevels[0])
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  public bool CanEvolveByElement(Creo pCreo, EElements pElement)
  {
    List<EElements> evolveElements = new List<EElements>(pCreo.GetData().evolutionEleList.Keys);
    if (evolveElements.Contains(pElement))
    {
      return true;
    }
    else
    {
      return false;
    }
  }
  public ECreo_ID GetEvolutionCreo(Creo pCreo, EEvolution_Type pType)
  {
    // Stays NONE when no level key is at or below the Creo's level.
    ECreo_ID evolution = ECreo_ID.NONE;
    switch (pType)
    {
      case EEvolution_Type.LEVEL:
        // Takes the first key, in enumeration order, that the level has reached.
        foreach (int level in pCreo.GetData().EvolutionList.Keys)
        {
          if (level <= pCreo.level)
          {
            evolution = pCreo.GetData().EvolutionList[level];
            // This break leaves only the foreach; the break after the loop ends the switch case.
            break;
          }
        }
      break;
      case EEvolution_Type.ELEMENT:
        EElements element = pCreo.GetHighestElementBias();
        // The indexer throws KeyNotFoundException when the element has no entry. Evolve calls
        // CanEvolveByElement first to avoid this.
        evolution = pCreo.GetData().evolutionEleList[element];
      break;
      default:
        break;
    }
    return evolution;
  }
  /// <summary>
  /// Order matters. The Creo's data is evolved and saved first, frames are refreshed before the
  /// animation plays, and the party object is updated last with the new form. A fainted Creo is
  /// revived as part of evolving.
  /// </summary>
  public void applyEvolution(Creo pCreo, ECreo_ID pEvo, int pPosition)
  {
    pCreo.evolve(pEvo);
    // A name the player has changed is kept; otherwise the name is regenerated from the new Creo
    // ID.
    if (!pCreo.GetNameChanged())
    {
      pCreo.SetName(WordUtil.IDName(pEvo.ToString(), true, true));
    }
    SaveManager.GetInstance().AddCreoData(pCreo.id, true);
    GameObject creoPartyObject = PartyManager.GetInstance().creoPartyObjects[pPosition];

    pCreo.UpdateFrames();
    EvolutionAnimation(pPosition);
    PartyManager.GetInstance().creoPartyObjects[pPosition].GetComponent<CreoManager>().UpdateCreo(pCreo, pCreo.front);
    if (pCreo.HasFainted())
    {
      pCreo.Faint(false);
      creoPartyObject.GetComponent<CreoManager>().ReviveCreo();
    }
  }
  public void EvolutionAnimation(int pPosition)
  {
    // The Creo is captured here so that the completion callback updates move slots for this Creo.
    Creo evoCreo = PartyManager.GetInstance().partyCreo[pPosition];

    CreoAnimManager leaderAnimManager = PartyManager.GetInstance().creoPartyObjects[pPosition].GetComponent<CreoAnimManager>();
    Animator leadAnimController = PartyManager.GetInstance().creoPartyObjects[pPosition].GetComponent<Animator>();
    leaderAnimManager.summonAnim.Play("ReverseSummon");
    leadAnimController.Play("CreoRSummon");
    // Runs once, when the reverse summon finishes. The handler swaps in the summon animations,
    // refreshes storage thumbnails, and clears itself so later clips do not trigger it again.
    leaderAnimManager.summonAnim.AnimationCompleted = (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) =>
    {
      MoveManager.GetInstance().UpdateMoveSlots(evoCreo);
      leaderAnimManager.summonAnim.Play("Summon");
      leadAnimController.Play("CreoSummon");
      StorageGlobalManager.GetInstance().UpdateCreoThumbnails();
      leaderAnimManager.summonAnim.AnimationCompleted = null;
      return;
    };

  }
}
