/*
 * Returns this device's ID, stored in PlayerPrefs under "uuid"; the first call makes a new GUID
 * and saves it, so later calls and later runs return the same string.
 */
using UnityEngine;

public class cre_userid : MonoBehaviour {

    //端末に保存したIDを返す。初回はGUIDを作って保存する
    public static string GetOrCreateUUID() {
        string uuid = PlayerPrefs.GetString("uuid");
        if (uuid == string.Empty) {
            uuid = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString("uuid", uuid);
        }
        return uuid;
    }
}
