/*
 * Holds a table of strings as a list of rows, where each row is a list of cell strings, with the
 * column names kept in a separate list. ColCount takes the width of the first row and falls back
 * to the number of names. Two- and three-field mutable tuple classes also live here, along with a
 * static factory that infers their type arguments.
 */
using System.Collections.Generic;

public class TsStringTable : List<TsStringTable.Row>
{
	public class Row : List<string>
	{
	}

	protected List<string> m_colNames = new List<string>();

	// 컬럼명 접근자.
	public List<string> ColumnNames
	{
		get { return m_colNames; }
	}

	// 로우와 컬럼번호로 데이터를 얻어낸다.
	public string GetData(int row, int col)
	{
		// 첫번째 [] : List의 인덱서 접근방법( C#문법 )
		// 두번째 [] : Row(List<string>)의 인덱서 접근 방법
		return this[row][col];
	}

	// 로우 갯수.
	public int RowCount
	{
		get { return Count; }
	}

	// 컬럼 갯수.
	public int ColCount
	{
		get 
		{
			// 1.row data가 있으면 row하나의 갯수가 곧 컬럼개수
			if (Count > 0 && this[0] != null )
				return this[0].Count;
			// 2. 테이블이 1행부터 시작해서 0다음 1이 없는 경우 0번이 비어있으니
			else
				// 컬럼에서 컬럼갯수를 체크 한다. ( 예 : Table_WorldSuccess 참조 )
				return m_colNames.Count;
		}
	}
}

public class Tuple<T1, T2>
{

    public T1 First;
    public T2 Second;

    public Tuple(T1 first, T2 second)
    {
        Set(first, second);
    }

    /// <summary>
    /// Overwrites both fields and returns the same instance, so calls can be chained.
    /// </summary>
    public Tuple<T1, T2> Set(T1 first, T2 second)
    {
        First = first;
        Second = second;
        return this;
    }
}

public class Tuple<T1, T2, T3>
{
    public T1 First;
    public T2 Second;

    public T3 Third;

    public Tuple(T1 first, T2 second, T3 third)
    {
        Set(first, second, third);
    }

    public Tuple<T1, T2, T3> Set(T1 first, T2 second, T3 third)
    {
        First = first;
        Second = second;
        Third = third;
        return this;
    }
}

public static class Tuple
{
    public static Tuple<T1, T2> Create<T1, T2>(T1 first, T2 second)
    {
        return new Tuple<T1, T2>(first, second);
    }


    public static Tuple<T1, T2, T3> Create<T1, T2, T3>(T1 first, T2 second, T3 third)
    {
        return new Tuple<T1, T2, T3>(first, second, third);
    }

}
