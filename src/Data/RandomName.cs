namespace Data
{
    /// <summary>
    /// A row of the RandomName table: a name is one first_name followed by one last_name_male.
    /// </summary>
    public class RandomName
    {
        public int id;
        public string first_name;
        public string last_name_male;
    }
}
