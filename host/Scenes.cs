// The scenes a Unity build would hold, built in code: the project's own components on named GameObjects with the
// fields a scene would set. Scene builders live in MainMenuScene.cs and BoardScene.cs.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes {
    public static void Register() {
        SceneManager.Register("MainMenu", BuildMainMenu);
        SceneManager.Register("Chapter1BaseBoard", BuildBoard);
    }

    static partial void MainMenu();
    static partial void Board();
    static void BuildMainMenu() => MainMenu();
    static void BuildBoard() => Board();

    // A named GameObject under a parent (null: a root of the scene).
    public static GameObject Obj(string name, Transform parent = null, string tag = null) {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
    public static GameObject Obj(string name, GameObject parent, string tag = null) => Obj(name, parent?.transform, tag);
}
