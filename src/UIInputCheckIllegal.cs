/// <summary> 入力された文字から使えない文字を取り除く </summary>
public static class UIInputCheckIllegal {

	/// <summary> サーバーへ送る時の区切り文字 </summary>
	private static readonly string[] IllegalList = { "&", "_" };

	/// <summary> 使えない文字を取り除いて text に戻し、その文字列を返す </summary>
	public static string CheckIllegalReflect (ref string text) {
		for (int i = 0; i < IllegalList.Length; i++) {
			text = text.Replace(IllegalList[i], string.Empty);
		}
		return text;
	}
}
