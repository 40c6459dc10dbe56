/*
 * Reads the packed table data from the streaming assets folder with a WWW request and hands the
 * bytes to TableHelper.LoadTableInAndroid. LoadTable starts this coroutine, and once a load has
 * succeeded, later calls just invoke the callback at once.
 */
using System.Collections;
using System.IO;
using UnityEngine;


public class AndroidTableDataLoader : Typhoon.MonoSingleton<AndroidTableDataLoader>
{
    private bool isLoad = false;
    protected override void Init()
    {
        base.Init();
        GameObject.DontDestroyOnLoad(gameObject);
    }

    public void LoadTable(System.Action complete)
    {
        if (isLoad)
        {
            complete?.Invoke();
            return;
        }
        StartCoroutine(CopyTableDataToPersistentDataPath(complete));
    }

    IEnumerator CopyTableDataToPersistentDataPath(System.Action complete)
    {
        string url = Application.streamingAssetsPath + "/Table/tableData.bin";
        string fileName = "tableData.bin";
        string destPath = Application.persistentDataPath + "/Table/" + fileName;
        if (File.Exists(destPath)) File.Delete(destPath);

        using (WWW www = new WWW(url))
        {
            yield return www;
            // On an error the callback is not invoked and isLoad stays false, so the next
            // LoadTable call requests the file again.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                yield break;
            }
            Debug.Log("SSSSSSS-----加载wwww完成！！！");
            TableHelper.LoadTableInAndroid(www.bytes);
            isLoad = true;
            complete?.Invoke();
        }
    }
}
