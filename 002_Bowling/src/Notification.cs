/*
 * Registers for Firebase Cloud Messaging once its dependencies are available and keeps the last
 * device token it receives. After the player is authorized, it hands that token to
 * ClientSideManager once per enable.
 */
using System;
using UnityEngine;
using Firebase;
using Firebase.Messaging;

public class Notification : MonoBehaviour
{
    bool tokenSent = false;

    TokenReceivedEventArgs Token = null;
    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    String topic = "TestTopic";

    void Update()
    {
        if (!tokenSent)
        {
            if (Managers.PlayerManager.isPlayerAuthorized)
            {
                // Polled every frame until there is both an authorized player and a received
                // token; sending then stops for the rest of this enable.
                if (Token != null)
                {
                    tokenSent = true;
                    ClientSideManager.deviceToken = Token.Token;
                    ClientSideManager.trySendDeviceToken();
                }
            }
        }
    }

    private void OnEnable()
    {
        tokenSent = false;
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available)
        {
            // When dependencies are missing, an async fix is attempted and availability is checked
            // again in its continuation before messaging is set up; on failure, only an error is
            // logged.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebase();
                }

                else
                {
                    Debug.LogError(
                      "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
    }

    private void InitializeFirebase()
    {
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.Subscribe(topic);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        UnityEngine.Debug.Log("On push MessageReceived");
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Token = token;
    }

    public void OnDestroy()
    {
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
    }
}
