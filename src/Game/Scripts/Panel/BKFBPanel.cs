/*
 * Panel for a login area that swaps the login and logout buttons to match the login state and
 * fills in the user's name and profile picture. It also records whether a picture has been set.
 */
using UnityEngine;

class BKFBPanel : BKMenuPanel
{
    public BKButton login;
    public BKButton logout;
    public BKButton invite;
    public BKButton score;

    public UILabel usernameLabel;
    public UITexture userProfilePicture;

    internal bool hasProfilePicture = false;

    internal void UpdateLoginState(bool loggedIn)
    {
        if(logout != null)
        {
            if(login != null)
            {
                // Nothing changes unless all four buttons are assigned; invite and score are only
                // checked, and exactly one of login and logout ends up active.
                if(invite != null && score != null)
                {
                    if(!loggedIn)
                    {
                        logout.gameObject.SetActive(false);
                        login.gameObject.SetActive(true);
                    }
                    else
                    {
                        logout.gameObject.SetActive(true);
                        login.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    internal void SetUsername(string user)
    {
        if(usernameLabel != null)
        {
            usernameLabel.text = user;
        }
    }

    internal void SetProfilePicture(Texture picture)
    {
        if(userProfilePicture != null)
        {
            userProfilePicture.mainTexture = picture;
            hasProfilePicture = true;
        }
    }
}
