/*
 * Declares one HTTP call: a URL plus optional headers, a method defaulting to GET, data and a
 * parcel, with the ServerResponse returned through a callback.
 */
using BestHTTP;
using System;
using System.Collections.Generic;

public interface IBackend
{
    void Call(Action<ServerResponse> callback,
        string url,
        Dictionary<string, string> headers = null,
        HTTPMethods method = HTTPMethods.Get,
        Dictionary<string, object> data = null,
		object parcel = null);
}
