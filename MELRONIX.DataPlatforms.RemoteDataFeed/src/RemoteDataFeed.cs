/*
 * Builds a Protocol Buffers file descriptor from an embedded base64 blob and defines
 * HeartbeatRequest, a message with one string field, Status, that can be serialized, parsed,
 * merged, cloned and compared. The reflection class decodes the blob once, in its static
 * constructor, and registers two enum types and a fixed, ordered list of message types, each with
 * its parser and property names. HeartbeatRequest reaches its schema through that shared static
 * descriptor by index. Serialization goes from WriteTo through the library to InternalWriteTo.
 * Parsing goes from MergeFrom or Parser through the library to InternalMergeFrom, so the two
 * explicit interface methods carry the actual wire logic.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace MELRONIX.DataPlatforms.RemoteDataFeed {

  /// <summary>
  /// Holds the single file descriptor that every message type in the namespace uses for reflection,
  /// JSON formatting and descriptor lookups.
  /// </summary>
  public static class RemoteDataFeedReflection {

    #region Descriptor
    /// <summary>
    /// Reading this property runs the static constructor first, so the descriptor is never observed
    /// unset through this getter.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once, by the static constructor, and never changed after that; all message
    /// Descriptor properties read through it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain, before the first access to any static member. If decoding
    /// or building fails, the type initializer throws and every later use of the class fails as
    /// well.
    /// </summary>
    static RemoteDataFeedReflection() {
      // The concatenated strings form one base64 text that decodes to the serialized descriptor
      // bytes. Any edit to a piece corrupts the whole blob, so it has to be replaced as a unit and
      // never patched by hand.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjltYS9kYXRhcGxhdGZvcm1zL3JlbW90ZWRhdGFmZWVkL3YxL3JlbW90ZV9k",
            "YXRhX2ZlZWQucHJvdG8SIm1hLmRhdGFwbGF0Zm9ybXMucmVtb3RlZGF0YWZl",
            "ZWQudjEiIgoQSGVhcnRiZWF0UmVxdWVzdBIOCgZzdGF0dXMYASABKAkiIwoR",
            "SGVhcnRiZWF0UmVzcG9uc2USDgoGc3RhdHVzGAEgASgJIhMKEUluaXRpYWxp",
            "c2VSZXF1ZXN0IiEKEkluaXRpYWxpc2VSZXNwb25zZRILCgNrZXkYASABKAki",
            "KwoYSW5pdGlhbGlzZUxpY2VuY2VSZXF1ZXN0Eg8KB2xpY2VuY2UYASABKAki",
            "GwoZSW5pdGlhbGlzZUxpY2VuY2VSZXNwb25zZSJaChhJbml0aWFsaXNlU2Vz",
            "c2lvblJlcXVlc3QSEwoLc2Vzc2lvbl9rZXkYASABKAkSFAoMc2Vzc2lvbl90",
            "eXBlGAIgASgJEhMKC2RhdGFfc291cmNlGAMgASgJIhsKGUluaXRpYWxpc2VT",
            "ZXNzaW9uUmVzcG9uc2UiSwoTQ2xvc2VTZXNzaW9uUmVxdWVzdBITCgtzZXNz",
            "aW9uX2tleRgBIAEoCRIfChd0ZWxlbWV0cnlfbWVzc2FnZXNfc2VudBgCIAEo",
            "AyIWChRDbG9zZVNlc3Npb25SZXNwb25zZSLKAQoeUHVibGlzaFRlbGVtZXRy",
            "eU1lc3NhZ2VSZXF1ZXN0EhMKC3Nlc3Npb25fa2V5GAEgASgJElYKEmRhdGFf",
            "YnVmZmVyX2hvbGRlchgCIAEoCzI6Lm1hLmRhdGFwbGF0Zm9ybXMucmVtb3Rl",
            "ZGF0YWZlZWQudjEuUmVjb3JkRGF0YUJ1ZmZlckhvbGRlchIfChdzZW50X3Rp",
            "bWVfdGlja19jb3VudF9tcxgDIAEoAxIaChJjb3ZlcmFnZV9jdXJzb3JfbnMY",
            "BCABKAYiIQofUHVibGlzaFRlbGVtZXRyeU1lc3NhZ2VSZXNwb25zZSLLAQof",
            "UHVibGlzaFRlbGVtZXRyeU1lc3NhZ2VzUmVxdWVzdBITCgtzZXNzaW9uX2tl",
            "eRgBIAEoCRJWChJkYXRhX2J1ZmZlcl9ob2xkZXIYAiABKAsyOi5tYS5kYXRh",
            "cGxhdGZvcm1zLnJlbW90ZWRhdGFmZWVkLnYxLlJlY29yZERhdGFCdWZmZXJI",
            "b2xkZXISHwoXc2VudF90aW1lX3RpY2tfY291bnRfbXMYAyABKAMSGgoSY292",
            "ZXJhZ2VfY3Vyc29yX25zGAQgASgGIiIKIFB1Ymxpc2hUZWxlbWV0cnlNZXNz",
            "YWdlc1Jlc3BvbnNlIvICChZSZWNvcmREYXRhQnVmZmVySG9sZGVyEg4KBmJ1",
            "ZmZlchgBIAEoDBIbChNudW1fcGFja2FnZV9zdHJ1Y3RzGAIgASgFEh0KFXBh",
            "Y2thZ2VfbGVhZGVyX2xlbmd0aBgDIAEoBRIbChNwYWNrYWdlX2RhdGFfbGVu",
            "Z3RoGAQgASgFEh4KFnBhY2thZ2VfdHJhaWxlcl9sZW5ndGgYBSABKAUSGQoR",
            "dG90YWxfZGF0YV9sZW5ndGgYBiABKAUSTAoQcmVjb3JkX2RhdGFfdHlwZRgH",
            "IAEoDjIyLm1hLmRhdGFwbGF0Zm9ybXMucmVtb3RlZGF0YWZlZWQudjEuUmVj",
            "b3JkRGF0YVR5cGUSGQoRdGVsZW1fc3luY19oZWFkZXIYCCABKAgSSwoPcmVj",
            "b3JkaW5nX2luZGV4GAkgASgOMjIubWEuZGF0YXBsYXRmb3Jtcy5yZW1vdGVk",
            "YXRhZmVlZC52MS5SZWNvcmRpbmdJbmRleCJRCh5VcGRhdGVTZXNzaW9uSWRl",
            "bnRpZmllclJlcXVlc3QSEwoLc2Vzc2lvbl9rZXkYASABKAkSGgoSc2Vzc2lv",
            "bl9pZGVudGlmaWVyGAIgASgJIiEKH1VwZGF0ZVNlc3Npb25JZGVudGlmaWVy",
            "UmVzcG9uc2UidgobVXBkYXRlU2Vzc2lvbkRldGFpbHNSZXF1ZXN0EhMKC3Nl",
            "c3Npb25fa2V5GAEgASgJEkIKB2RldGFpbHMYAiADKAsyMS5tYS5kYXRhcGxh",
            "dGZvcm1zLnJlbW90ZWRhdGFmZWVkLnYxLlNlc3Npb25EZXRhaWwiHgocVXBk",
            "YXRlU2Vzc2lvbkRldGFpbHNSZXNwb25zZSJKCg1TZXNzaW9uRGV0YWlsEhsK",
            "E3Nlc3Npb25fZGV0YWlsX25hbWUYASABKAkSHAoUc2Vzc2lvbl9kZXRhaWxf",
            "dmFsdWUYAiABKAkinQEKGEFzc29jaWF0ZVNlc3Npb25zUmVxdWVzdBIaChJw",
            "YXJlbnRfc2Vzc2lvbl9rZXkYASABKAkSGQoRY2hpbGRfc2Vzc2lvbl9rZXkY",
            "AiABKAkSFgoOYXNzb2NpYXRlX25hbWUYAyABKAkSFwoPYXNzb2NpYXRlX2dy",
            "b3VwGAQgASgJEhkKEWFzc29jaWF0ZV92ZXJzaW9uGAUgASgFIhsKGUFzc29j",
            "aWF0ZVNlc3Npb25zUmVzcG9uc2UiIQoPU2h1dGRvd25SZXF1ZXN0Eg4KBnJl",
            "YXNvbhgBIAEoCSIjChBTaHV0ZG93blJlc3BvbnNlEg8KB3N1Y2Nlc3MYASAB",
            "KAgq+QEKDlJlY29yZERhdGFUeXBlEiAKHFJFQ09SRF9EQVRBX1RZUEVfVU5T",
            "UEVDSUZJRUQQABIcChhSRUNPUkRfREFUQV9UWVBFXzEyX1dPUkQQARIcChhS",
            "RUNPUkRfREFUQV9UWVBFXzIwX1dPUkQQAhIgChxSRUNPUkRfREFUQV9UWVBF",
            "X1JFVFJBTl9RVUFEEAMSIwofUkVDT1JEX0RBVEFfVFlQRV9SRVRSQU5fUVVB",
            "RF9FWBAEEiEKHVJFQ09SRF9EQVRBX1RZUEVfUkVDT1JEX0VWRU5UEAUSHwob",
            "UkVDT1JEX0RBVEFfVFlQRV9TRVJJQUxJU0VEEAYqhQEKDlJlY29yZGluZ0lu",
            "ZGV4Eh8KG1JFQ09SRElOR19JTkRFWF9VTlNQRUNJRklFRBAAEhgKFFJFQ09S",
            "RElOR19JTkRFWF9NQUlOEAESHQoZUkVDT1JESU5HX0lOREVYX0FTU09DSUFU",
            "RRACEhkKFVJFQ09SRElOR19JTkRFWF9CVUlMRBADMtIMChVSZW1vdGVEYXRh",
            "RmVlZFNlcnZpY2USeAoJSGVhcnRiZWF0EjQubWEuZGF0YXBsYXRmb3Jtcy5y",
            "ZW1vdGVkYXRhZmVlZC52MS5IZWFydGJlYXRSZXF1ZXN0GjUubWEuZGF0YXBs",
            "YXRmb3Jtcy5yZW1vdGVkYXRhZmVlZC52MS5IZWFydGJlYXRSZXNwb25zZRJ7",
            "CgpJbml0aWFsaXNlEjUubWEuZGF0YXBsYXRmb3Jtcy5yZW1vdGVkYXRhZmVl",
            "ZC52MS5Jbml0aWFsaXNlUmVxdWVzdBo2Lm1hLmRhdGFwbGF0Zm9ybXMucmVt",
            "b3RlZGF0YWZlZWQudjEuSW5pdGlhbGlzZVJlc3BvbnNlEpABChFJbml0aWFs",
            "aXNlTGljZW5jZRI8Lm1hLmRhdGFwbGF0Zm9ybXMucmVtb3RlZGF0YWZlZWQu",
            "djEuSW5pdGlhbGlzZUxpY2VuY2VSZXF1ZXN0Gj0ubWEuZGF0YXBsYXRmb3Jt",
            "cy5yZW1vdGVkYXRhZmVlZC52MS5Jbml0aWFsaXNlTGljZW5jZVJlc3BvbnNl",
            "EpABChFJbml0aWFsaXNlU2Vzc2lvbhI8Lm1hLmRhdGFwbGF0Zm9ybXMucmVt",
            "b3RlZGF0YWZlZWQudjEuSW5pdGlhbGlzZVNlc3Npb25SZXF1ZXN0Gj0ubWEu",
            "ZGF0YXBsYXRmb3Jtcy5yZW1vdGVkYXRhZmVlZC52MS5Jbml0aWFsaXNlU2Vz",
            "c2lvblJlc3BvbnNlEoEBCgxDbG9zZVNlc3Npb24SNy5tYS5kYXRhcGxhdGZv",
            "cm1zLnJlbW90ZWRhdGFmZWVkLnYxLkNsb3NlU2Vzc2lvblJlcXVlc3QaOC5t",
            "YS5kYXRhcGxhdGZvcm1zLnJlbW90ZWRhdGFmZWVkLnYxLkNsb3NlU2Vzc2lv",
            "blJlc3BvbnNlEqIBChdQdWJsaXNoVGVsZW1ldHJ5TWVzc2FnZRJCLm1hLmRh",
            "dGFwbGF0Zm9ybXMucmVtb3RlZGF0YWZlZWQudjEuUHVibGlzaFRlbGVtZXRy",
            "eU1lc3NhZ2VSZXF1ZXN0GkMubWEuZGF0YXBsYXRmb3Jtcy5yZW1vdGVkYXRh",
            "ZmVlZC52MS5QdWJsaXNoVGVsZW1ldHJ5TWVzc2FnZVJlc3BvbnNlEqcBChhQ",
            "dWJsaXNoVGVsZW1ldHJ5TWVzc2FnZXMSQy5tYS5kYXRhcGxhdGZvcm1zLnJl",
            "bW90ZWRhdGFmZWVkLnYxLlB1Ymxpc2hUZWxlbWV0cnlNZXNzYWdlc1JlcXVl",
            "c3QaRC5tYS5kYXRhcGxhdGZvcm1zLnJlbW90ZWRhdGFmZWVkLnYxLlB1Ymxp",
            "c2hUZWxlbWV0cnlNZXNzYWdlc1Jlc3BvbnNlKAESogEKF1VwZGF0ZVNlc3Np",
            "b25JZGVudGlmaWVyEkIubWEuZGF0YXBsYXRmb3Jtcy5yZW1vdGVkYXRhZmVl",
            "ZC52MS5VcGRhdGVTZXNzaW9uSWRlbnRpZmllclJlcXVlc3QaQy5tYS5kYXRh",
            "cGxhdGZvcm1zLnJlbW90ZWRhdGFmZWVkLnYxLlVwZGF0ZVNlc3Npb25JZGVu",
            "dGlmaWVyUmVzcG9uc2USmQEKFFVwZGF0ZVNlc3Npb25EZXRhaWxzEj8ubWEu",
            "ZGF0YXBsYXRmb3Jtcy5yZW1vdGVkYXRhZmVlZC52MS5VcGRhdGVTZXNzaW9u",
            "RGV0YWlsc1JlcXVlc3QaQC5tYS5kYXRhcGxhdGZvcm1zLnJlbW90ZWRhdGFm",
            "ZWVkLnYxLlVwZGF0ZVNlc3Npb25EZXRhaWxzUmVzcG9uc2USkAEKEUFzc29j",
            "aWF0ZVNlc3Npb25zEjwubWEuZGF0YXBsYXRmb3Jtcy5yZW1vdGVkYXRhZmVl",
            "ZC52MS5Bc3NvY2lhdGVTZXNzaW9uc1JlcXVlc3QaPS5tYS5kYXRhcGxhdGZv",
            "cm1zLnJlbW90ZWRhdGFmZWVkLnYxLkFzc29jaWF0ZVNlc3Npb25zUmVzcG9u",
            "c2USdQoIU2h1dGRvd24SMy5tYS5kYXRhcGxhdGZvcm1zLnJlbW90ZWRhdGFm",
            "ZWVkLnYxLlNodXRkb3duUmVxdWVzdBo0Lm1hLmRhdGFwbGF0Zm9ybXMucmVt",
            "b3RlZGF0YWZlZWQudjEuU2h1dGRvd25SZXNwb25zZUIkSAOqAh9NQS5EYXRh",
            "UGxhdGZvcm1zLlJlbW90ZURhdGFGZWVkYgZwcm90bzM="));
      // Passes no dependency descriptors, lists the two enum CLR types, no extensions, and then
      // one entry per message. The entries have to stay in the same order as the messages in the
      // decoded descriptor, because message types are matched by position; HeartbeatRequest is
      // first, which is why its Descriptor reads MessageTypes[0]. Each entry's name array gives
      // the C# property for each field in field order, and a null array marks a message with no
      // fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.RecordDataType), typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.RecordingIndex), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.HeartbeatRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.HeartbeatRequest.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.HeartbeatResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.HeartbeatResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseResponse.Parser, new[]{ "Key" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseLicenceRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseLicenceRequest.Parser, new[]{ "Licence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseLicenceResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseLicenceResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseSessionRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseSessionRequest.Parser, new[]{ "SessionKey", "SessionType", "DataSource" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseSessionResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.InitialiseSessionResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.CloseSessionRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.CloseSessionRequest.Parser, new[]{ "SessionKey", "TelemetryMessagesSent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.CloseSessionResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.CloseSessionResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.PublishTelemetryMessageRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.PublishTelemetryMessageRequest.Parser, new[]{ "SessionKey", "DataBufferHolder", "SentTimeTickCountMs", "CoverageCursorNs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.PublishTelemetryMessageResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.PublishTelemetryMessageResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.PublishTelemetryMessagesRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.PublishTelemetryMessagesRequest.Parser, new[]{ "SessionKey", "DataBufferHolder", "SentTimeTickCountMs", "CoverageCursorNs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.PublishTelemetryMessagesResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.PublishTelemetryMessagesResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.RecordDataBufferHolder), global::MELRONIX.DataPlatforms.RemoteDataFeed.RecordDataBufferHolder.Parser, new[]{ "Buffer", "NumPackageStructs", "PackageLeaderLength", "PackageDataLength", "PackageTrailerLength", "TotalDataLength", "RecordDataType", "TelemSyncHeader", "RecordingIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.UpdateSessionIdentifierRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.UpdateSessionIdentifierRequest.Parser, new[]{ "SessionKey", "SessionIdentifier" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.UpdateSessionIdentifierResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.UpdateSessionIdentifierResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.UpdateSessionDetailsRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.UpdateSessionDetailsRequest.Parser, new[]{ "SessionKey", "Details" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.UpdateSessionDetailsResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.UpdateSessionDetailsResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.SessionDetail), global::MELRONIX.DataPlatforms.RemoteDataFeed.SessionDetail.Parser, new[]{ "SessionDetailName", "SessionDetailValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.AssociateSessionsRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.AssociateSessionsRequest.Parser, new[]{ "ParentSessionKey", "ChildSessionKey", "AssociateName", "AssociateGroup", "AssociateVersion" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.AssociateSessionsResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.AssociateSessionsResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.ShutdownRequest), global::MELRONIX.DataPlatforms.RemoteDataFeed.ShutdownRequest.Parser, new[]{ "Reason" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.DataPlatforms.RemoteDataFeed.ShutdownResponse), global::MELRONIX.DataPlatforms.RemoteDataFeed.ShutdownResponse.Parser, new[]{ "Success" }, null, null, null, null)
          }));
    }
    #endregion

  }
#region Messages
/// <summary>
/// A message with one optional string field. An empty Status means the field is absent, so it is
/// neither written nor merged.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public sealed class HeartbeatRequest : pb::IMessage<HeartbeatRequest>
    , pb::IBufferMessage
{
    /// <summary>
    /// Shared by all callers; its factory creates a fresh HeartbeatRequest for every parse, so
    /// parsed instances never share state.
    /// </summary>
    private static readonly pb::MessageParser<HeartbeatRequest> _parser = new pb::MessageParser<HeartbeatRequest>(() => new HeartbeatRequest());
    /// <summary>
    /// Stays null until an unrecognized field is read or merged in. The code checks for null before
    /// writing, sizing or hashing it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// Use Parser.ParseFrom to create an instance from bytes; it returns a new message rather than
  /// filling an existing one.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pb::MessageParser<HeartbeatRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pbr::MessageDescriptor Descriptor {
    // Index 0 has to match this message's position in the descriptor and in the type-info list
    // above; reordering either breaks the mapping.
    get { return global::MELRONIX.DataPlatforms.RemoteDataFeed.RemoteDataFeedReflection.Descriptor.MessageTypes[0]; }
  }

  /// <summary>
  /// Explicit interface implementation, so reflection code that holds only an IMessage gets the
  /// same static descriptor.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Status starts as an empty string and not null, so the getters and the Length checks below
  /// never see null.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public HeartbeatRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public HeartbeatRequest(HeartbeatRequest other) : this() {
    // Strings are immutable, so sharing the reference gives an independent copy of the field.
    status_ = other.status_;
    // The unknown fields are cloned and not shared, so later merges into the copy cannot change
    // the original.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  /// <summary>
  /// Returns a deep copy by way of the copy constructor.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public HeartbeatRequest Clone() {
    return new HeartbeatRequest(this);
  }

  /// <summary>Field number for the "status" field.</summary>
  public const int StatusFieldNumber = 1;
  /// <summary>
  /// Backing field; the setter keeps it non-null at all times.
  /// </summary>
  private string status_ = "";
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Status {
    get { return status_; }
    set {
      // Assigning null throws ArgumentNullException instead of storing it; clear the field by
      // setting an empty string.
      status_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // Any object that is not a HeartbeatRequest, including null, becomes null through the cast and
    // compares unequal.
    return Equals(other as HeartbeatRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(HeartbeatRequest other) {
    // A null argument is never equal, even when this instance holds only defaults.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    // The same reference short-circuits to true without comparing fields.
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Ordinal string comparison, so strings that differ only in case are not equal.
    if (Status != other.Status) return false;
    // Unknown fields count toward equality; two messages with the same Status but different
    // unrecognized data are unequal. Two null sets compare equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starting from 1 and XOR-ing only the fields that are present gives equal hashes for
    // instances that Equals treats as equal.
    int hash = 1;
    // An empty Status adds nothing, which matches the rule that empty means absent.
    if (Status.Length != 0) hash ^= Status.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  /// <summary>
  /// Produces JSON-style text for logging; it is not meant for round-tripping.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // The library routes this to InternalWriteTo below, so all wire-format writing happens there.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Omitting an empty string keeps defaults off the wire; a reader then sees the same empty
    // Status.
    if (Status.Length != 0) {
      // Tag 10 is field number 1 shifted left by three bits (8) plus wire type 2, length-delimited
      // (8 + 2 = 10).
      output.WriteRawTag(10);
      output.WriteString(Status);
    }
    if (_unknownFields != null) {
      // Written after the known fields, so unrecognized data read earlier goes back out and
      // survives a round trip.
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Must count exactly the bytes InternalWriteTo writes, because callers size buffers from this
  /// value.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (Status.Length != 0) {
      // One byte for tag 10 plus the length-prefixed UTF-8 string; for Status "ok" that is 1 + (1
      // + 2) = 4 bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Status);
    }
    if (_unknownFields != null) {
      // Includes the bytes that the unknown-field write will add, keeping the size in line with
      // InternalWriteTo.
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(HeartbeatRequest other) {
    // Merging from null does nothing, so callers need not check first.
    if (other == null) {
      return;
    }
    // Only a non-empty Status overwrites, so merging a default message leaves this one unchanged;
    // a non-empty value replaces, not appends.
    if (other.Status.Length != 0) {
      Status = other.Status;
    }
    // The other message's unknown fields are added to this message's set, creating the set if it
    // was null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Reads into this existing instance; the library calls InternalMergeFrom below, so fields
    // already set are kept unless the input overrides them.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop; each pass consumes one
    // field.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Fields with any other tag, including ones from newer schemas, are kept in
            // _unknownFields and are not dropped or treated as errors.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 10 is Status; if it occurs more than once, the last value read wins.
          case 10: {
            Status = input.ReadString();
            break;
          }
      }
    }
  }

}
#endregion

}

#endregion
