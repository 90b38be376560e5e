/*
 * Switches a settings menu between a logged-in panel and a not-logged-in panel based on whether
 * the Facebook SDK holds a current access token. It does this once each time the static flag
 * isSetLoginMenu is raised. Start and logoutFB raise the flag, and Update consumes it. Login,
 * logout and invite buttons forward to FacebookControl.instanceFB.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SettingControl : MonoBehaviour
{
    /// <summary>
    /// Static so other code can request a refresh; Update clears it after one pass, so panels are
    /// switched once per request rather than every frame.
    /// </summary>
    public static bool isSetLoginMenu;

    public GameObject FBLoggedIn;
    public GameObject FBNotLogin;

    // Start is called before the first frame update
    void Start()
    {
        isSetLoginMenu = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSetLoginMenu && AccessToken.CurrentAccessToken != null)
        {
            FBLoggedIn.SetActive(true);
            FBNotLogin.SetActive(false);
            DisplayUserName();
            DisplayAvatar();
            isSetLoginMenu = false;
        }
        else if (isSetLoginMenu && AccessToken.CurrentAccessToken == null)
        {
            FBLoggedIn.SetActive(false);
            FBNotLogin.SetActive(true);
            isSetLoginMenu = false;
        }
    }

    private void DisplayUserName()
    {
        // The name comes from PlayerPrefs key "userName"; if the key is absent the text reads just
        // "Hi, ".
        GameObject.Find("TextName").GetComponent<Text>().text = "Hi, " + PlayerPrefs.GetString("userName");
    }

    private void DisplayAvatar()
    {
        // The picture arrives asynchronously through GetImageAvatar, after this call returns.
        FB.API("/me/picture?type=square&height=270&width=270", HttpMethod.GET, GetImageAvatar);
    }

    private void GetImageAvatar(IGraphResult result)
    {
        if (result.Error == null)
        {
            Image imgAva = GameObject.Find("ImageAvatar").GetComponent<Image>();
            // The rect spans 0 to 270 on both axes, matching the size requested from the Graph
            // API.
            imgAva.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 270, 270), new Vector2(0, 0));
        }    
    }

    public void loginFB()
    {
        FacebookControl.instanceFB.LoginFB();
    }

    public void logoutFB()
    {
        FacebookControl.instanceFB.logoutFB();
        // Raising the flag makes the next Update re-check the token and show the matching panel.
        isSetLoginMenu = true;
    }

    public void inviteFriend()
    {
        FacebookControl.instanceFB.inviteFriends();
    }
}
