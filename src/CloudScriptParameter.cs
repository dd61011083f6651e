/// <summary>
/// The argument of a cloud-script function, sent to the server as { "input": value }.
/// </summary>
public class CloudScriptParameter<T> {
	public T input;

	public CloudScriptParameter(T pInput) {
		input = pInput;
	}
}
