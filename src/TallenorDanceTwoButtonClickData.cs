/// <summary>
/// One beat of the dance: where its two prompts stand (local positions in the prompt).
/// </summary>
public class TallenorDanceTwoButtonClickData
{
	public float Button1PosX;
	public float Button1PosY;
	public float Button2PosX;
	public float Button2PosY;
}
