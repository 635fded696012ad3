// Framework replacement: Cyrotor.Utilities.Maps, values laid over the rows and columns of a map.
namespace Cyrotor.Utilities.Maps
{
    /// <summary>
    /// A named layer of a map.
    /// </summary>
    public abstract class Map
    {
        protected Map(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// A layer of values of one type, with the names of the values its tiles hold.
    /// </summary>
    public abstract class Map<T> : Map
    {
        protected Map(string name) : base(name)
        {
            this.Data = new MapData();
        }

        public MapData Data { get; private set; }
    }

    /// <summary>
    /// The names of the values that a map's tiles hold.
    /// </summary>
    public class MapData
    {
        private readonly System.Collections.Generic.Dictionary<int, StaticString> names = new System.Collections.Generic.Dictionary<int, StaticString>();

        public void SetValue(int value, StaticString name)
        {
            this.names[value] = name;
        }

        /// <summary>
        /// Gets the name of a value; the name is left as it was when the value has none.
        /// </summary>
        public bool TryGetValue(int value, ref StaticString name)
        {
            StaticString found;
            if (!this.names.TryGetValue(value, out found))
            {
                return false;
            }

            name = found;
            return true;
        }
    }

    /// <summary>
    /// One value per tile of a grid of rows and columns.
    /// </summary>
    public class GridMap<T> : Map<T>
    {
        private readonly T[,] values;

        public GridMap(string name, int rows, int columns) : base(name)
        {
            this.values = new T[rows, columns];
        }

        public int Rows
        {
            get
            {
                return this.values.GetLength(0);
            }
        }

        public int Columns
        {
            get
            {
                return this.values.GetLength(1);
            }
        }

        public T GetValue(int row, int column)
        {
            return this.values[row, column];
        }

        public void SetValue(int row, int column, T value)
        {
            this.values[row, column] = value;
        }
    }
}
