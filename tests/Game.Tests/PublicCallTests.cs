/*
 * Calls the game's shared helpers directly inside the test engine: a yes/no dialog and prefab
 * loading under the Canvas, and voice playback through YunVaManager, checked on the SDK singleton.
 */
using System.IO;
using UnityEngine;
using YunvaIM;
using Xunit;

public class PublicCallTests
{
    [Fact]
    public void DialogAndPrefabLoading()
    {
        Prefabs.Register();
        GameObject canvas = new GameObject("Canvas");
        int yes = 0, no = 0;
        GameObjectManagerScript.getInstance().loadDialog("Title", "Message", () => yes++, () => no++);
        Engine.Step();
        string screen = Engine.Show();
        Assert.Contains("title \"Title\"", screen);
        Assert.Contains("message \"Message\"", screen);
        // Clicking yes and stepping the engine runs the yes callback once and removes the dialog.
        Assert.True(Engine.Click("yes"));
        Engine.Step();
        Assert.Equal(1, yes);
        Assert.DoesNotContain("ImageBaseDialog", Engine.Show());
        GameObjectManagerScript.getInstance().loadDialog("Again", "Message", () => yes++, () => no++);
        // The second dialog is clicked without a step in between.
        Assert.True(Engine.Click("no"));
        Engine.Step();
        Assert.Equal(1, no);
        TipPanelScript tip = GameObjectManagerScript.loadPerfab<TipPanelScript>("TipPanel");
        // Loaded prefabs are parented to the Canvas object.
        Assert.True(tip.transform.parent == canvas.transform);
        Object.Destroy(canvas);
        Engine.Step();
    }

    [Fact]
    public void StopPlayingAndLogOut()
    {
        // Points the app's data path at a temp folder, which holds the voice file.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("u5").FullName;
        string voice = Path.Combine(Application.persistentDataPath, "v.amr");
        File.WriteAllText(voice, "voice");
        YunVaManager.inst.PlayVoice(voice);
        Assert.Equal(voice, MonoSingleton<YunVaImSDK>.instance.playing);
        YunVaManager.inst.StopPlayVoice();
        Assert.Null(MonoSingleton<YunVaImSDK>.instance.playing);
        YunVaManager.inst.PlayVoice(voice);
        // Logging out also stops the playing voice.
        YunVaManager.inst.YunVaLogOut();
        Assert.Null(MonoSingleton<YunVaImSDK>.instance.playing);
    }
}
