// Stands in for the store billing plugin's InAppError (the error part of a billing reply).
using SimpleJSON;

/// <summary>The "error" object of a failed billing reply: its code.</summary>
public class InAppError
{
	public int Code { get; private set; }

	public static InAppError Create(JSONNode node)
	{
		InAppError error = new InAppError();
		error.Code = node["code"].AsInt;
		return error;
	}
}
