using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;

/// <summary>
/// Logs in to Facebook and posts photos there, initialising the SDK first where it isn't.
/// </summary>
public static class SocialMediaManager
{
    public static void Login()
    {
        WhenInitialized(() => FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, (result) =>
        {
            Debug.Log("Facebook login: " + (result.Error ?? "done"));
        }));
    }

    public static void PostPhoto(string path)
    {
        WhenInitialized(() =>
        {
            WWWForm form = new WWWForm();
            form.AddBinaryData("image", File.ReadAllBytes(path), Path.GetFileName(path));
            FB.API("me/photos", HttpMethod.POST, (result) =>
            {
                Debug.Log("Facebook post: " + (result.Error ?? "done"));
            }, form);
        });
    }

    private static void WhenInitialized(Action next)
    {
        if (FB.IsInitialized)
        {
            next();
        }
        else
        {
            FB.Init(() => next());
        }
    }
}
