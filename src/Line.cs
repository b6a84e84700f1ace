/// <summary>
/// Records the vertex span of one text line in a stream of six vertices per character, e.g. length
/// 3 starting at 12 covers indices 12 to 29, which is 18 vertices.
/// </summary>
public class Line
{
	private int _startVertexIndex;
	public int StartVertexIndex
	{
		get { return _startVertexIndex; }
	}


	private int _endVertexIndex;
	public int EndVertexIndex
	{
		get { return _endVertexIndex; }
	}

	private int _vertexCount;
	public int VertexCount
	{
		get { return _vertexCount; }
	}

	public Line(int startVertexIndex, int length)
	{
		_startVertexIndex = startVertexIndex;
		_endVertexIndex = length * 6 - 1 + startVertexIndex;
		_vertexCount = length * 6;
	}
}
