/*
 * Defines an asset for one note page: title, body text, a short memo and the get flag that
 * NoteUIScript sets when the note is obtained. It also holds a GUID that can be regenerated from
 * the context menu.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Note", menuName = "ScriptableObjects/Note/note", order = 1)]
public class NoteScriptableObject : ScriptableObject
{
    //タイトル
    public string noteTitle;
    //説明文
    public string description;
    [Multiline(20)]
    public string noteText;
    public string noteMemo;
    public bool get;

    // Guid
    [Space(16), ContextMenuItem("Reset", "ResetGuid")]
    public string guid = Guid.NewGuid().ToString();
    // Guidのリセット処理
    private void ResetGuid()
    {
        guid = Guid.NewGuid().ToString();
    }
}
