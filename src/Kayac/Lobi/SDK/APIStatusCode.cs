/*
 * Status codes: zero for success, 100 to 102 for error kinds.
 */
namespace Kayac.Lobi.SDK {
	public enum APIStatusCode {
		Success = 0,
		NetworkError = 100,
		ResponseError = 101,
		FatalError = 102,
	}
}
