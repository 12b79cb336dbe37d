/*
 * URL request with response text, error text, read-only progress and startRequest.
 */
using System;

public interface IUrlRequest
{
	string Url { get; set; }
	string ResponseText { get; set; }
	string ErrorText { get; set; }
	
	void startRequest (string encryptionType);
	float Progress { get;}
}
