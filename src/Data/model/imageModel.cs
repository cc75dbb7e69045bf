/*
 * Defines two response envelopes with the same shape: success flag, message, errors and status
 * code. They differ only in payload, a list of image records or a list of events.
 */
namespace SharedPages.Data.model;

using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;

public class ApiResponse
{
    public bool Success
    {
        get;
        set;
    }
    public string Message
    {
        get;
        set;
    }
    public List<ImageDataModel> Data
    {
        get;
        set;
    }
    /// <summary>
    /// Typed as object, so it can hold any value, and callers must inspect or cast it.
    /// </summary>
    public object Errors
    {
        get;
        set;
    }
    public int StatusCode
    {
        get;
        set;
    }
}

public class RalreVanApiResponse
{
    public bool Success
    {
        get;
        set;
    }
    public string Message
    {
        get;
        set;
    }
    public List<Events> Data
    {
        get;
        set;
    }
    public object Errors
    {
        get;
        set;
    }
    public int StatusCode
    {
        get;
        set;
    }
}
