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

    internal void UpdateLoginState(bool b)
    {
        if(logout != null)
        {
            if(login != null)
            {
                if(invite != null && score != null)
                {
                    if(!b)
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

    internal void SetProfilePicture(Texture p)
    {
        if(userProfilePicture != null)
        {
            userProfilePicture.mainTexture = p;
            hasProfilePicture = true;
        }
    }
}
