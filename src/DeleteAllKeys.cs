/*
 * Removes every PlayerPrefs key and then calls ES2.DeleteDefaultFolder.
 */
using UnityEngine;

public class DeleteAllKeys : MonoBehaviour
{
    public void DeleteAllPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        ES2.DeleteDefaultFolder();
    }
}
