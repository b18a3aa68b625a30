namespace Cross
{
	/// <summary>
	/// 서버로부터 수신받는 JSON 오브젝트의 기본 클래스.
	/// </summary>
	public class CommonJsonObject
	{
	}
}
