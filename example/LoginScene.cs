// The Login scene: settings, sound and the connection (both kept across scenes), the sound and music switches, the name
// field and login button, dialogs.
using System.Collections.Generic;
using UnityEngine;
using B = global::Build;

public static class LoginScene
{
    public static void Build()
    {
        B.MainCamera();
        new GameObject("SetConfigGame").AddComponent<SetConfigGame>();
        var kept = GameObject.Find("SoundManager"); // from an earlier load; the scene's new copy destroys itself on waking
        var sm = B.Add<SoundManager>("SoundManager");
        sm.shortSources = new List<AudioSource>();
        for (int i = 0; i < 3; i++) sm.shortSources.Add(B.Obj("shortSource" + i, sm.transform).AddComponent<AudioSource>());
        sm.audioGunFire = new List<AudioClip>();
        for (int i = 0; i < 3; i++) sm.audioGunFire.Add(AudioClip.Create("audioGunFire" + i, 11025, 1, 44100, false));
        sm.audioMusicBackgrounds = new List<AudioClip> { AudioClip.Create("music0", 44100 * 90, 2, 44100, false), AudioClip.Create("music1", 44100 * 120, 2, 44100, false) };
        new GameObject("SmartFoxConnection").AddComponent<SmartFoxConnection>();
        var c = B.Obj("Canvas").transform;
        B.Text("Title", c, "BẮN CÁ");
        // The switches show the saved values (SoundManager keeps them in PlayerPrefs) and set the kept SoundManager's.
        var target = kept != null ? kept.GetComponent<SoundManager>() : sm;
        B.Toggle("ToggleSound", c, target, "set_OnSound").isOn = PlayerPrefs.GetInt("KeyEnableSound", 1) == 1;
        B.Toggle("ToggleMusic", c, target, "set_OnMusic").isOn = PlayerPrefs.GetInt("KeyEnableMusic", 1) == 1;
        var lc = B.Obj("Login", c).AddComponent<LoginController>();
        lc.inputName = B.Input("inputName", lc.transform);
        B.Btn("ButtonLogin", lc.transform, lc, "OnClickLogin", "Đăng nhập");
        B.Alert(c);
        B.Loading(c);
    }
}
