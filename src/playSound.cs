/*
 * Plays a click sound through the scene's SoundController. When given sprites, it also toggles
 * music or sound and shows the matching icon. Start uses the saved state to pick the first icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class playSound : MonoBehaviour {
	public AudioClip _AudioClip;
	public SoundController _SoundController;

	public bool _stateSoundPlay = true;
	public bool _stateMusickPlay = true;

	public Sprite[] allStateBt;
    public bool isMusickBT;

	public Image _selfImage;

	 Button button;

    private void Start()
    {
		_SoundController = GameObject.Find("SoundController").GetComponent<SoundController>();
		// A stored 0 means enabled, and 0 is also what a missing key returns.
		_stateSoundPlay = PlayerPrefs.GetInt("stateSoundPlay")==0;
		_stateMusickPlay = PlayerPrefs.GetInt("StateMusick") == 0;

		button = GetComponent<Button>();
        // Replacing the event drops any listeners set in the inspector before PlaySound is added.
        button.onClick = new Button.ButtonClickedEvent();
        button.onClick.AddListener(PlaySound);


		if(allStateBt.Length != 0)
        {

			if(isMusickBT)
            {
				if (_stateMusickPlay)
				{
					// Index 0 is the enabled icon and index 1 the disabled one.
					_selfImage.sprite = allStateBt[0];
				}
				else
				{
					_selfImage.sprite = allStateBt[1];
				}
			}
            else
            {
				if(_stateSoundPlay)
				{
					_selfImage.sprite = allStateBt[0];
				}
                else
				{
					_selfImage.sprite = allStateBt[1];
				}
			}

          

		}
		


	}
    public void PlaySound()
    {
		
		if(_SoundController)
        {
			_SoundController.PlaySound(_AudioClip);
		} 

		if (allStateBt.Length != 0)
		{
			if (isMusickBT)
			{
				// Clicks read and flip the state held by SoundController, not the fields read in
				// Start.
				if (_SoundController._stateMusickPlay)
				{
					_selfImage.sprite = allStateBt[1];
					_SoundController.setStateMusick(false);
				}
				else
				{
					_selfImage.sprite = allStateBt[0];
					_SoundController.setStateMusick(true);
				}
			}
			else
			{
				if (_SoundController._stateSoundPlay)
				{
					_selfImage.sprite = allStateBt[1];
					_SoundController.setStateSound(false);
				}
				else
				{
					_selfImage.sprite = allStateBt[0];
					_SoundController.setStateSound(true);

				}
			}



		}

	}

}
