/*
 * Facebook sign-in: Awake publishes the instance, InitFacebook initialises the SDK only when it is
 * not yet initialised, FBlogin asks for the public profile, and a login result with an access
 * token raises OnFacebookResult with Login and the token string; a result without a token raises
 * nothing.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook sign-in; a login that answers with an access token raises OnFacebookResult with the
/// token string.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public static FacebookManager Instance;

    public enum FacebookAction
    {
        Login,
        Logout,
        GetAvatar,
    }

    public event Action<FacebookAction, IResult, string> OnFacebookResult;

    void Awake()
    {
        Instance = this;
    }

    public void InitFacebook()
    {
        if (!FB.IsInitialized)
        {
            FB.Init();
        }
    }

    public void FBlogin()
    {
        FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, OnLoginResult);
    }

    private void OnLoginResult(ILoginResult result)
    {
        if (result.AccessToken != null && OnFacebookResult != null)
        {
            OnFacebookResult(FacebookAction.Login, result, result.AccessToken.TokenString);
        }
    }
}
