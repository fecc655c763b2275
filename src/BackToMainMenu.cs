/*
 * On releasing Escape, closes the first open layer it finds: the story player if it is active,
 * otherwise the start-stage button if it can hide. Only when neither applies does it return to the
 * main menu. To do that it stores the target stage name, starts the loading screen's fade and
 * raises EventBtnPressed.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/BackToMainMenu")]
/// <summary>
/// Back to main menu script
/// </summary>
public class BackToMainMenu : MonoBehaviour 
{
	public PlanetStoryPlayer _StoryPlayer;
	public StartStageButton _BtnStartStage;
	public static event System.Action EventBtnPressed;

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(_StoryPlayer.IsActive)
			{
				_StoryPlayer.EvBtnBackPressed();
			}
			else if(_BtnStartStage.CanHide)
			{
				_BtnStartStage.SetVisible(false);
			}
            else
            {
                EvClick();
            }
		}
	}

	/// <summary>
	/// Handles the click.
	/// </summary>
	void EvClick()
	{
        AudioSource coSFX = gameObject.GetComponentInChildren<AudioSource>();
        if (coSFX)
        {
            coSFX.Play();
        }

		PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "MainMenu3D");
		
		TSingleton<GUILoadingScreen2>.singleton.ActivateFadeIn();
		
		// An event with no subscribers is null, so it is raised only when at least one handler is
		// attached.
		if(EventBtnPressed != null)
		{
			EventBtnPressed();
		}
	}
}
