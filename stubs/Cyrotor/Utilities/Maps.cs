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
    /// A layer of values of one type.
    /// </summary>
    public abstract class Map<T> : Map
    {
        protected Map(string name) : base(name)
        {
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
