using Data;


public class TableHelper
{
    /// <summary>
    /// 加载表格（全平台）
    /// </summary>
    /// <param name="complete"></param>
    public static void LoadTable(System.Action complete)
    {
        // This goes through the single loader instance on every platform, so tables are read at
        // most once.
        AndroidTableDataLoader.Instance.LoadTable(complete);
    }

    /// <summary>
    /// 加载表格（Android）
    /// </summary>
    /// <param name="data"></param>
    public static void LoadTableInAndroid(byte[] data)
    {
        TableReader.Ins.LoadTable(data, new DataReader());
    }

    /// <summary>
    /// 按名称查找表格
    /// </summary>
    public static T FindByName<T>(string name)
    {
        // Both lookups need LoadTable to have completed. The name is matched against the table's
        // unique key.
        return TableReader.Ins.GetTable<T>().RowByUniqueKey(name);
    }
    /// <summary>
    /// 按Id查找表格
    /// </summary>
    public static T FindById<T>(int id)
    {
        return TableReader.Ins.GetTable<T>().RowByID(id);
    }
    /// <summary>
    /// 获得整体表格结构
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static global::Data.Table<T> GetTable<T>()
    {
        return TableReader.Ins.GetTable<T>();
    }

}
