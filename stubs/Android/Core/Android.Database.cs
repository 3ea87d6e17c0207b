// Stand-in for Android.Database (Android host): query cursors over rows of values.
using System;
using System.Collections.Generic;

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }

        int GetColumnIndex(string columnName);

        bool MoveToFirst();

        string GetString(int columnIndex);

        long GetLong(int columnIndex);

        void Close();
    }

    /// <summary>
    /// A cursor over rows held in memory.
    /// </summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] columnNames;
        private readonly List<object[]> rows = new List<object[]>();
        private int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            this.columnNames = columnNames;
        }

        public void AddRow(object[] columnValues)
        {
            rows.Add(columnValues);
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public int GetColumnIndex(string columnName)
        {
            return Array.IndexOf(columnNames, columnName);
        }

        public bool MoveToFirst()
        {
            position = 0;
            return rows.Count > 0;
        }

        public string GetString(int columnIndex)
        {
            // A null value gives an empty string here, through Convert.ToString, unlike Android,
            // which returns null.
            return Convert.ToString(GetValue(columnIndex));
        }

        public long GetLong(int columnIndex)
        {
            return Convert.ToInt64(GetValue(columnIndex));
        }

        public void Close()
        {
        }

        private object GetValue(int columnIndex)
        {
            if (position < 0 || position >= rows.Count)
            {
                throw new CursorIndexOutOfBoundsException(position, rows.Count);
            }
            // A column index out of range throws IndexOutOfRangeException here, unlike Android,
            // which throws CursorIndexOutOfBoundsException.
            return rows[position][columnIndex];
        }
    }

    public class CursorIndexOutOfBoundsException : Java.Lang.Exception
    {
        public CursorIndexOutOfBoundsException(int index, int size)
            : base(string.Format("Index {0} requested, with a size of {1}", index, size))
        {
        }
    }
}
