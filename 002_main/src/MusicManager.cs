/*
 * Plays one sound at a time through this object's AudioSource. Each Play method first checks
 * LTUIInterface.instance.IsSoundOn and does nothing when sound is off; otherwise it stops whatever
 * is playing, swaps in the chosen clip and starts it, so a new call cuts off the previous sound.
 * Start publishes the instance as self and hands GameInfoMusic to HeroSoundsControls.
 * PlayGameInfoMusic later reads that object's StorySounds grid, using the hero currently selected
 * in DataController.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
   
	/// <summary>
	/// Assigned only in Start, so it is still null for any caller that runs before this component's
	/// Start.
	/// </summary>
	public static MusicManager self;

	public AudioClip dialogOut_In;
	public AudioClip buttonClick;
	public AudioClip[] HeroMusic;
	public AudioClip welcometoDOta;
	public AudioClip chooseHero;
	public AudioClip startgame;
	public AudioClip[] GameInfoMusic;
	
	void Start () {
        self = this;
        #region 初始化所有的英雄的音效
        // Rows 0, 2 and 3 all receive the same GameInfoMusic array.
        HeroSoundsControls.self.InitStorySounds(0, GameInfoMusic);
        HeroSoundsControls.self.InitStorySounds(2, GameInfoMusic);
        HeroSoundsControls.self.InitStorySounds(3, GameInfoMusic);
        #endregion
    }
	public void PlayDialogOut_In()
	{
        if (LTUIInterface.instance.IsSoundOn)
        {
            this.audio.Stop();
            this.audio.clip = dialogOut_In;
            this.audio.Play();
        }
        
	}
    
	public void playButtonClick()
	{
        if (LTUIInterface.instance.IsSoundOn == false)
            return;
        
		this.audio.Stop();
		this.audio.clip = buttonClick;
		this.audio.Play();
	}

	public void PlayPlayerChoose(int heroId)
	{
        if (LTUIInterface.instance.IsSoundOn == false)
            return;
		// Hero ids 1 to 4 map to HeroMusic[0] to HeroMusic[3], so HeroMusic needs at least four
		// clips. Any other id, for example 7, is logged and falls back to HeroMusic[0].
		switch (heroId)
		{
			case 1:
				this.audio.Stop();
				this.audio.clip = HeroMusic[0];
				this.audio.Play();
			break;

			case 2:
				this.audio.Stop();
				this.audio.clip = HeroMusic[1];
				this.audio.Play();
			break;

            case 3:
				this.audio.Stop();
				this.audio.clip = HeroMusic[2];
				this.audio.Play();
			break;

            case 4:
				this.audio.Stop();
				this.audio.clip = HeroMusic[3];
				this.audio.Play();
			break;

			default:
				Debug.Log("selected Hero Music ::ID_"+heroId);
				this.audio.Stop();
				this.audio.clip = HeroMusic[0];
				this.audio.Play();
			break;
		}
	}

	public void PlayWelcomeToDota()
	{
        if (LTUIInterface.instance.IsSoundOn == false)
            return;
		this.audio.Stop();
		this.audio.clip = this.welcometoDOta;
		this.audio.Play();
	}

	public void PlayChooseHero()
	{
        if (LTUIInterface.instance.IsSoundOn == false)
            return;
		this.audio.Stop();
		this.audio.clip = chooseHero;
		this.audio.Play();
	}

	public void PlayGame()
	{
        if (LTUIInterface.instance.IsSoundOn == false)
            return;
		this.audio.Stop();
		this.audio.clip = startgame;
		this.audio.Play();
	}



    public void PlayGameInfoMusic( int index )
    {
       if (LTUIInterface.instance.IsSoundOn == false)
           return;
        int heroID = DataController.instance.CurSelectRoleIdInUI;
        // The selected id is offset by 100 to get the StorySounds row, so id 102 gives row 2. A
        // row or index outside the grid throws instead of returning.
        int realHeroID = heroID - 100;

        // An empty slot returns without stopping the sound already playing.
        if (HeroSoundsControls.self.StorySounds[realHeroID, index] == null )
        {
            return;
        }
        else
        {
            this.audio.Stop();
            this.audio.clip = HeroSoundsControls.self.StorySounds[realHeroID, index];
            this.audio.Play();
        }
    }
}
