/*
 * Shows the help panel at launch unless the saved LaunchShowHelp preference is 0, and sets the
 * toggle to match.
 */
using UnityEngine;

public class SteupShowHelp : MonoBehaviour
{
		public GameObject HelpPanel;

		public UnityEngine.UI.Toggle toggle;
	
		void Awake()
		{
				if (PlayerPrefs.HasKey ("LaunchShowHelp")) {
						if (PlayerPrefs.GetInt ("LaunchShowHelp") == 0) {
								HelpPanel.SetActive (false);
								toggle.isOn=false;
						} else {
								HelpPanel.SetActive (true);
								toggle.isOn=true;
						}					
				} else {
						HelpPanel.SetActive (true);
						toggle.isOn=true;
				}
		}

		public void SetToggle(bool ison)
		{
				if (ison) {
						// Stores the toggle as 1 or 0 for the next Awake to read.
						PlayerPrefs.SetInt ("LaunchShowHelp", 1);
				} else {
						PlayerPrefs.SetInt ("LaunchShowHelp", 0);
				}
		}
}
