/*
 * Tracks which movement tutorials are done and drives their tips. EnterTutoral runs a tutorial the
 * first time, or every time if it loops. RunTutoral then sets a tip index and tells the obstruct
 * tutorial which move to expect. AddTutorialType marks the tutorial done in a bit mask, plays a
 * sound and sets the tip index to -1. ResetTipBox does the same without marking.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public Tutorial[] tutorials;

    /// <summary>
    /// Bit n is set once the tutorial of type n is done. E.g. LEFT and RIGHT done gives 0b101,
    /// which is 5.
    /// </summary>
    private int tutorialData;

    private bool isTutorial;

    private Tutorial curTutorial;

    public void Reset()
    {
        // Clears every completion bit and sets both interface indices to -1 when the interface
        // exists.
        tutorialData = 0;
        isTutorial = false;
        if (GameConfig.gameInterface != null)
        {
            GameConfig.gameInterface.SetInstructGame(-1);
            GameConfig.gameInterface.SetTipsShowIndex(-1);
        }
    }

    public void AddTutorial(Tutorial tutorial)
    {
        // Marks the type done without a sound, whether or not a tip is active.
        isTutorial = false;
        tutorialData |= 1 << (int)tutorial.tutorialType;
        GameConfig.gameInterface.SetTipsShowIndex(-1);
    }

    public void AddTutorialType(Tutorial.TutorialType tutorialType)
    {
        // Acts only while a tip is active, so repeated input marks the type and plays its sound
        // once.
        if (isTutorial)
        {
            isTutorial = false;
            tutorialData |= 1 << (int)tutorialType;
            GameConfig.gameInterface.SetTipsShowIndex(-1);
            switch (tutorialType)
            {
                case Tutorial.TutorialType.TYPE_PLAYER_LEFT:
                    AudioManager.self.PlayEffect(21);
                    break;
                case Tutorial.TutorialType.TYPE_PLAYER_UP:
                    AudioManager.self.PlayEffect(20);
                    break;
                case Tutorial.TutorialType.TYPE_PLAYER_RIGHT:
                    AudioManager.self.PlayEffect(22);
                    break;
                case Tutorial.TutorialType.TYPE_PLAYER_DOWN:
                    AudioManager.self.PlayEffect(20);
                    break;
            }
        }
    }

    public bool CheckTutorial(Tutorial tutorial)
    {
        // Non-zero only when that type's bit is set.
        return (tutorialData & (1 << (int)tutorial.tutorialType)) > 0;
    }

    public Tutorial GetTutorial(Tutorial.TutorialType tutorialType)
    {
        // Returns the first entry with this type, or null when none matches.
        foreach (Tutorial tut in tutorials)
        {
            if (tutorialType == tut.tutorialType)
            {
                return tut;
            }
        }

        return null;
    }

    public bool IsTutorial(Tutorial.TutorialType tutorialType)
    {
        // isTutorial becomes true only in RunTutoral, which sets curTutorial first, so curTutorial
        // is assigned whenever it is read here.
        return isTutorial && tutorialType == curTutorial.tutorialType;
    }

    public void ResetTipBox()
    {
        isTutorial = false;
        GameConfig.gameInterface.SetTipsShowIndex(-1);
    }

    public void EnterTutoral(Tutorial.TutorialType tutorialType)
    {
        Tutorial tutorial = GetTutorial(tutorialType);
        // Looping tutorials rerun on every entry; the others run only until their bit is set.
        if (tutorial.loop)
        {
            RunTutoral(tutorial);
        }
        else
        {
            if (!CheckTutorial(tutorial))
            {
                RunTutoral(tutorial);
            }
        }
    }

    public void RunTutoral(Tutorial tutorial)
    {
        curTutorial = tutorial;
        // Each type sets its own tip index and the matching ObstructTutorial type, and starts the
        // tip.
        switch (tutorial.tutorialType)
        {
            case Tutorial.TutorialType.TYPE_PLAYER_LEFT:
                isTutorial = true;
                GameConfig.gameInterface.SetTipsShowIndex(2);
                Player.self.obstructTutorial.SetCurrentType(ObstructTutorial.TYPE_LEFT);
                break;
            case Tutorial.TutorialType.TYPE_PLAYER_UP:
                isTutorial = true;
                GameConfig.gameInterface.SetTipsShowIndex(0);
                Player.self.obstructTutorial.SetCurrentType(ObstructTutorial.TYPE_UP);
                break;
            case Tutorial.TutorialType.TYPE_PLAYER_RIGHT:
                isTutorial = true;
                GameConfig.gameInterface.SetTipsShowIndex(3);
                Player.self.obstructTutorial.SetCurrentType(ObstructTutorial.TYPE_RIGHT);
                break;
            case Tutorial.TutorialType.TYPE_PLAYER_DOWN:
                isTutorial = true;
                GameConfig.gameInterface.SetTipsShowIndex(1);
                Player.self.obstructTutorial.SetCurrentType(ObstructTutorial.TYPE_DOWN);
                break;
        }
    }
}
