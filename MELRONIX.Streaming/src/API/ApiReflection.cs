#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using gcio = global::Google.Protobuf.WellKnownTypes;
namespace MELRONIX.Streaming.API {

  /// <summary>
  /// Has no instance members, and its only output is Descriptor. Message binding is positional, so
  /// Descriptor.MessageTypes lists the 51 bound message types in the same order as the table in the
  /// constructor. Index 0 is DataPacketDetails and index 50 is UpdateSessionDetailsResponse, and
  /// Descriptor.EnumTypes holds the one enum, InfoType. Any code that looks types up by index
  /// rather than by full name relies on that order staying the same.
  /// </summary>
  public static class ApiReflection {

    /// <summary>
    /// Assigned once, at the end of the static constructor, and written nowhere else in this class.
    /// It is null only while that constructor is still running. If the constructor throws, the
    /// runtime marks the class as failed, and every later access raises TypeInitializationException
    /// instead of returning a null descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Exposes the built descriptor without a setter, so all callers share one FileDescriptor
    /// instance. The first read is what runs the static constructor. The runtime makes that
    /// constructor finish exactly once, and it blocks any other thread that reads concurrently
    /// until it is done, so this getter needs no lock of its own.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the reference held in the field, with no rebuild on later reads. Two descriptors
      // fetched here are therefore the same object and compare equal by reference.
      get { return descriptor; }
    }

    /// <summary>
    /// Runs before the first access to any static member of this class. The dependency descriptors
    /// are read as arguments before FromGeneratedCode is called. Reading them runs their own static
    /// initialisers, so they are fully built before this file is cross-linked against them. Their
    /// order in the array must match the order of the imports recorded in the descriptor bytes, or
    /// validation fails. A failure in the Base64 decode or in descriptor validation escapes this
    /// constructor and leaves the class unusable for the rest of the process.
    /// </summary>
    static ApiReflection() {
      // Joins the literal chunks into one Base64 string and decodes it into the serialized
      // descriptor bytes that FromGeneratedCode parses. The chunk boundaries mean nothing, because
      // only the joined text is decoded. Any edit must keep that whole text valid Base64, with a
      // length that is a multiple of four and padding only at the end, or Convert.FromBase64String
      // throws FormatException. These bytes and the binding table below must describe the same
      // types in the same order. Changing one without the other either breaks construction or
      // binds accessors to the wrong fields.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch1tYS9zdHJlYW1pbmcvYXBpL3YxL2FwaS5wcm90bxITbWEuc3RyZWFtaW5n",
            "LmFwaS52MRopbWEvc3RyZWFtaW5nL29wZW5fZGF0YS92MS9vcGVuX2RhdGEu",
            "cHJvdG8aHmdvb2dsZS9wcm90b2J1Zi9kdXJhdGlvbi5wcm90bxofZ29vZ2xl",
            "L3Byb3RvYnVmL3RpbWVzdGFtcC5wcm90byKBAQoRRGF0YVBhY2tldERldGFp",
            "bHMSMgoHbWVzc2FnZRgBIAEoCzIhLm1hLnN0cmVhbWluZy5vcGVuX2RhdGEu",
            "djEuUGFja2V0EhMKC2RhdGFfc291cmNlGAIgASgJEg4KBnN0cmVhbRgDIAEo",
            "CRITCgtzZXNzaW9uX2tleRgEIAEoCSJQChZXcml0ZURhdGFQYWNrZXRSZXF1",
            "ZXN0EjYKBmRldGFpbBgBIAEoCzImLm1hLnN0cmVhbWluZy5hcGkudjEuRGF0",
            "YVBhY2tldERldGFpbHMiUgoXV3JpdGVEYXRhUGFja2V0c1JlcXVlc3QSNwoH",
            "ZGV0YWlscxgBIAMoCzImLm1hLnN0cmVhbWluZy5hcGkudjEuRGF0YVBhY2tl",
            "dERldGFpbHMieQoWV3JpdGVJbmZvUGFja2V0UmVxdWVzdBIyCgdtZXNzYWdl",
            "GAEgASgLMiEubWEuc3RyZWFtaW5nLm9wZW5fZGF0YS52MS5QYWNrZXQSKwoE",
            "dHlwZRgCIAEoDjIdLm1hLnN0cmVhbWluZy5hcGkudjEuSW5mb1R5cGUiegoX",
            "V3JpdGVJbmZvUGFja2V0c1JlcXVlc3QSMgoHbWVzc2FnZRgBIAEoCzIhLm1h",
            "LnN0cmVhbWluZy5vcGVuX2RhdGEudjEuUGFja2V0EisKBHR5cGUYAiABKA4y",
            "HS5tYS5zdHJlYW1pbmcuYXBpLnYxLkluZm9UeXBlIhkKF1dyaXRlRGF0YVBh",
            "Y2tldFJlc3BvbnNlIhoKGFdyaXRlRGF0YVBhY2tldHNSZXNwb25zZSIZChdX",
            "cml0ZUluZm9QYWNrZXRSZXNwb25zZSIaChhXcml0ZUluZm9QYWNrZXRzUmVz",
            "cG9uc2UiSgofR2V0UGFyYW1ldGVyRGF0YUZvcm1hdElkUmVxdWVzdBITCgtk",
            "YXRhX3NvdXJjZRgBIAEoCRISCgpwYXJhbWV0ZXJzGAIgAygJIkIKIEdldFBh",
            "cmFtZXRlckRhdGFGb3JtYXRJZFJlc3BvbnNlEh4KFmRhdGFfZm9ybWF0X2lk",
            "ZW50aWZpZXIYASABKAQiQQobR2V0RXZlbnREYXRhRm9ybWF0SWRSZXF1ZXN0",
            "EhMKC2RhdGFfc291cmNlGAEgASgJEg0KBWV2ZW50GAIgASgJIj4KHEdldEV2",
            "ZW50RGF0YUZvcm1hdElkUmVzcG9uc2USHgoWZGF0YV9mb3JtYXRfaWRlbnRp",
            "ZmllchgBIAEoBCJPChhHZXRQYXJhbWV0ZXJzTGlzdFJlcXVlc3QSEwoLZGF0",
            "YV9zb3VyY2UYASABKAkSHgoWZGF0YV9mb3JtYXRfaWRlbnRpZmllchgCIAEo",
            "BCIvChlHZXRQYXJhbWV0ZXJzTGlzdFJlc3BvbnNlEhIKCnBhcmFtZXRlcnMY",
            "ASADKAkiRgoPR2V0RXZlbnRSZXF1ZXN0EhMKC2RhdGFfc291cmNlGAEgASgJ",
            "Eh4KFmRhdGFfZm9ybWF0X2lkZW50aWZpZXIYAiABKAQiIQoQR2V0RXZlbnRS",
            "ZXNwb25zZRINCgVldmVudBgBIAEoCSIYCgpDb25uZWN0aW9uEgoKAmlkGAEg",
            "ASgDIssBChFDb25uZWN0aW9uRGV0YWlscxITCgtkYXRhX3NvdXJjZRgBIAEo",
            "CRITCgtzZXNzaW9uX2tleRgCIAEoCRIPCgdzdHJlYW1zGAMgAygJEhYKDnN0",
            "cmVhbV9vZmZzZXRzGAQgAygDEhMKC21haW5fb2Zmc2V0GAUgASgDEhkKEWVz",
            "c2VudGlhbHNfb2Zmc2V0GAYgASgDEhsKE2V4Y2x1ZGVfbWFpbl9zdHJlYW0Y",
            "ByABKAgSFgoOY29uc3VtZXJfZ3JvdXAYCCABKAkiTwoUTmV3Q29ubmVjdGlv",
            "blJlcXVlc3QSNwoHZGV0YWlscxgBIAEoCzImLm1hLnN0cmVhbWluZy5hcGku",
            "djEuQ29ubmVjdGlvbkRldGFpbHMiTAoVTmV3Q29ubmVjdGlvblJlc3BvbnNl",
            "EjMKCmNvbm5lY3Rpb24YASABKAsyHy5tYS5zdHJlYW1pbmcuYXBpLnYxLkNv",
            "bm5lY3Rpb24iSwoUR2V0Q29ubmVjdGlvblJlcXVlc3QSMwoKY29ubmVjdGlv",
            "bhgBIAEoCzIfLm1hLnN0cmVhbWluZy5hcGkudjEuQ29ubmVjdGlvbiJQChVH",
            "ZXRDb25uZWN0aW9uUmVzcG9uc2USNwoHZGV0YWlscxgBIAEoCzImLm1hLnN0",
            "cmVhbWluZy5hcGkudjEuQ29ubmVjdGlvbkRldGFpbHMiTQoWQ2xvc2VDb25u",
            "ZWN0aW9uUmVxdWVzdBIzCgpjb25uZWN0aW9uGAEgASgLMh8ubWEuc3RyZWFt",
            "aW5nLmFwaS52MS5Db25uZWN0aW9uIioKF0Nsb3NlQ29ubmVjdGlvblJlc3Bv",
            "bnNlEg8KB3N1Y2Nlc3MYASABKAgiSQoSUmVhZFBhY2tldHNSZXF1ZXN0EjMK",
            "CmNvbm5lY3Rpb24YASABKAsyHy5tYS5zdHJlYW1pbmcuYXBpLnYxLkNvbm5l",
            "Y3Rpb24iTAoTUmVhZFBhY2tldHNSZXNwb25zZRI1CghyZXNwb25zZRgBIAMo",
            "CzIjLm1hLnN0cmVhbWluZy5hcGkudjEuUGFja2V0UmVzcG9uc2UiTAoVUmVh",
            "ZEVzc2VudGlhbHNSZXF1ZXN0EjMKCmNvbm5lY3Rpb24YASABKAsyHy5tYS5z",
            "dHJlYW1pbmcuYXBpLnYxLkNvbm5lY3Rpb24iTwoWUmVhZEVzc2VudGlhbHNS",
            "ZXNwb25zZRI1CghyZXNwb25zZRgBIAMoCzIjLm1hLnN0cmVhbWluZy5hcGku",
            "djEuUGFja2V0UmVzcG9uc2UiUQoWUmVhZERhdGFQYWNrZXRzUmVxdWVzdBI3",
            "CgdyZXF1ZXN0GAEgASgLMiYubWEuc3RyZWFtaW5nLmFwaS52MS5EYXRhUGFj",
            "a2V0UmVxdWVzdCJQChdSZWFkRGF0YVBhY2tldHNSZXNwb25zZRI1CghyZXNw",
            "b25zZRgBIAMoCzIjLm1hLnN0cmVhbWluZy5hcGkudjEuUGFja2V0UmVzcG9u",
            "c2UiyQEKEURhdGFQYWNrZXRSZXF1ZXN0EjMKCmNvbm5lY3Rpb24YASABKAsy",
            "Hy5tYS5zdHJlYW1pbmcuYXBpLnYxLkNvbm5lY3Rpb24SGgoSaW5jbHVkZV9w",
            "YXJhbWV0ZXJzGAIgAygJEhoKEmV4Y2x1ZGVfcGFyYW1ldGVycxgDIAMoCRIW",
            "Cg5pbmNsdWRlX2V2ZW50cxgEIAMoCRIWCg5leGNsdWRlX2V2ZW50cxgFIAMo",
            "CRIXCg9pbmNsdWRlX21hcmtlcnMYBiABKAgihAEKDlBhY2tldFJlc3BvbnNl",
            "EjEKBnBhY2tldBgBIAEoCzIhLm1hLnN0cmVhbWluZy5vcGVuX2RhdGEudjEu",
            "UGFja2V0Eg4KBnN0cmVhbRgCIAEoCRIvCgtzdWJtaXRfdGltZRgDIAEoCzIa",
            "Lmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXAi2AIKFENyZWF0ZVNlc3Npb25S",
            "ZXF1ZXN0EhMKC2RhdGFfc291cmNlGAEgASgJEgwKBHR5cGUYAiABKAkSDwoH",
            "dmVyc2lvbhgDIAEoDRItCgp1dGNfb2Zmc2V0GAQgASgLMhkuZ29vZ2xlLnBy",
            "b3RvYnVmLkR1cmF0aW9uEhIKCmlkZW50aWZpZXIYBSABKAkSHQoVYXNzb2Np",
            "YXRlX3Nlc3Npb25fa2V5GAYgAygJEkcKB2RldGFpbHMYByADKAsyNi5tYS5z",
            "dHJlYW1pbmcuYXBpLnYxLkNyZWF0ZVNlc3Npb25SZXF1ZXN0LkRldGFpbHNF",
            "bnRyeRIxCg1jcmVhdGlvbl90aW1lGAggASgLMhouZ29vZ2xlLnByb3RvYnVm",
            "LlRpbWVzdGFtcBouCgxEZXRhaWxzRW50cnkSCwoDa2V5GAEgASgJEg0KBXZh",
            "bHVlGAIgASgJOgI4ASJ/ChVDcmVhdGVTZXNzaW9uUmVzcG9uc2USEwoLc2Vz",
            "c2lvbl9rZXkYASABKAkSQAoLbmV3X3Nlc3Npb24YAiABKAsyKy5tYS5zdHJl",
            "YW1pbmcub3Blbl9kYXRhLnYxLk5ld1Nlc3Npb25QYWNrZXQSDwoHc3VjY2Vz",
            "cxgDIAEoCCJzChFFbmRTZXNzaW9uUmVxdWVzdBITCgtkYXRhX3NvdXJjZRgB",
            "IAEoCRITCgtzZXNzaW9uX2tleRgCIAEoCRI0ChB0ZXJtaW5hdGlvbl90aW1l",
            "GAMgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcCJpChJFbmRTZXNz",
            "aW9uUmVzcG9uc2USQgoLZW5kX3Nlc3Npb24YAiABKAsyLS5tYS5zdHJlYW1p",
            "bmcub3Blbl9kYXRhLnYxLkVuZE9mU2Vzc2lvblBhY2tldBIPCgdzdWNjZXNz",
            "GAMgASgIIjAKGUdldEN1cnJlbnRTZXNzaW9uc1JlcXVlc3QSEwoLZGF0YV9z",
            "b3VyY2UYASABKAkiQwoaR2V0Q3VycmVudFNlc3Npb25zUmVzcG9uc2USFAoM",
            "c2Vzc2lvbl9rZXlzGAEgAygJEg8KB3N1Y2Nlc3MYAiABKAgiLAoVR2V0U2Vz",
            "c2lvbkluZm9SZXF1ZXN0EhMKC3Nlc3Npb25fa2V5GAEgASgJIqEFChZHZXRT",
            "ZXNzaW9uSW5mb1Jlc3BvbnNlEhMKC2RhdGFfc291cmNlGAEgASgJEhIKCmlk",
            "ZW50aWZpZXIYAiABKAkSDAoEdHlwZRgDIAEoCRIPCgd2ZXJzaW9uGAQgASgN",
            "Eh4KFmFzc29jaWF0ZV9zZXNzaW9uX2tleXMYBSADKAkSEwoLaXNfY29tcGxl",
            "dGUYBiABKAgSDwoHc3RyZWFtcxgHIAMoCRJnChd0b3BpY19wYXJ0aXRpb25f",
            "b2Zmc2V0cxgIIAMoCzJGLm1hLnN0cmVhbWluZy5hcGkudjEuR2V0U2Vzc2lv",
            "bkluZm9SZXNwb25zZS5Ub3BpY1BhcnRpdGlvbk9mZnNldHNFbnRyeRITCgtt",
            "YWluX29mZnNldBgJIAEoAxIZChFlc3NlbnRpYWxzX29mZnNldBgKIAEoAxJJ",
            "CgdkZXRhaWxzGAsgAygLMjgubWEuc3RyZWFtaW5nLmFwaS52MS5HZXRTZXNz",
            "aW9uSW5mb1Jlc3BvbnNlLkRldGFpbHNFbnRyeRItCgp1dGNfb2Zmc2V0GAwg",
            "ASgLMhkuZ29vZ2xlLnByb3RvYnVmLkR1cmF0aW9uEg8KB3N1Y2Nlc3MYDSAB",
            "KAgSMQoNY3JlYXRpb25fdGltZRgOIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5U",
            "aW1lc3RhbXASNAoQdGVybWluYXRpb25fdGltZRgPIAEoCzIaLmdvb2dsZS5w",
            "cm90b2J1Zi5UaW1lc3RhbXAaPAoaVG9waWNQYXJ0aXRpb25PZmZzZXRzRW50",
            "cnkSCwoDa2V5GAEgASgJEg0KBXZhbHVlGAIgASgDOgI4ARouCgxEZXRhaWxz",
            "RW50cnkSCwoDa2V5GAEgASgJEg0KBXZhbHVlGAIgASgJOgI4ASI5CiJHZXRT",
            "ZXNzaW9uU3RhcnROb3RpZmljYXRpb25SZXF1ZXN0EhMKC2RhdGFfc291cmNl",
            "GAEgASgJIk8KI0dldFNlc3Npb25TdGFydE5vdGlmaWNhdGlvblJlc3BvbnNl",
            "EhMKC3Nlc3Npb25fa2V5GAEgASgJEhMKC2RhdGFfc291cmNlGAIgASgJIjgK",
            "IUdldFNlc3Npb25TdG9wTm90aWZpY2F0aW9uUmVxdWVzdBITCgtkYXRhX3Nv",
            "dXJjZRgBIAEoCSJOCiJHZXRTZXNzaW9uU3RvcE5vdGlmaWNhdGlvblJlc3Bv",
            "bnNlEhMKC3Nlc3Npb25fa2V5GAEgASgJEhMKC2RhdGFfc291cmNlGAIgASgJ",
            "IkkKHlVwZGF0ZVNlc3Npb25JZGVudGlmaWVyUmVxdWVzdBITCgtzZXNzaW9u",
            "X2tleRgBIAEoCRISCgppZGVudGlmaWVyGAIgASgJIjIKH1VwZGF0ZVNlc3Np",
            "b25JZGVudGlmaWVyUmVzcG9uc2USDwoHc3VjY2VzcxgBIAEoCCJQChpBZGRB",
            "c3NvY2lhdGVTZXNzaW9uUmVxdWVzdBITCgtzZXNzaW9uX2tleRgBIAEoCRId",
            "ChVhc3NvY2lhdGVfc2Vzc2lvbl9rZXkYAiABKAkiLgobQWRkQXNzb2NpYXRl",
            "U2Vzc2lvblJlc3BvbnNlEg8KB3N1Y2Nlc3MYASABKAgisgEKG1VwZGF0ZVNl",
            "c3Npb25EZXRhaWxzUmVxdWVzdBITCgtzZXNzaW9uX2tleRgBIAEoCRJOCgdk",
            "ZXRhaWxzGAIgAygLMj0ubWEuc3RyZWFtaW5nLmFwaS52MS5VcGRhdGVTZXNz",
            "aW9uRGV0YWlsc1JlcXVlc3QuRGV0YWlsc0VudHJ5Gi4KDERldGFpbHNFbnRy",
            "eRILCgNrZXkYASABKAkSDQoFdmFsdWUYAiABKAk6AjgBIi8KHFVwZGF0ZVNl",
            "c3Npb25EZXRhaWxzUmVzcG9uc2USDwoHc3VjY2VzcxgBIAEoCCpeCghJbmZv",
            "VHlwZRIZChVJTkZPX1RZUEVfVU5TUEVDSUZJRUQQABIaChZJTkZPX1RZUEVf",
            "U0VTU0lPTl9JTkZPEAESGwoXSU5GT19UWVBFX1NZU1RFTV9TVEFUVVMQAjLX",
            "AwoTUGFja2V0V3JpdGVyU2VydmljZRJsCg9Xcml0ZURhdGFQYWNrZXQSKy5t",
            "YS5zdHJlYW1pbmcuYXBpLnYxLldyaXRlRGF0YVBhY2tldFJlcXVlc3QaLC5t",
            "YS5zdHJlYW1pbmcuYXBpLnYxLldyaXRlRGF0YVBhY2tldFJlc3BvbnNlEnEK",
            "EFdyaXRlRGF0YVBhY2tldHMSLC5tYS5zdHJlYW1pbmcuYXBpLnYxLldyaXRl",
            "RGF0YVBhY2tldHNSZXF1ZXN0Gi0ubWEuc3RyZWFtaW5nLmFwaS52MS5Xcml0",
            "ZURhdGFQYWNrZXRzUmVzcG9uc2UoARJsCg9Xcml0ZUluZm9QYWNrZXQSKy5t",
            "YS5zdHJlYW1pbmcuYXBpLnYxLldyaXRlSW5mb1BhY2tldFJlcXVlc3QaLC5t",
            "YS5zdHJlYW1pbmcuYXBpLnYxLldyaXRlSW5mb1BhY2tldFJlc3BvbnNlEnEK",
            "EFdyaXRlSW5mb1BhY2tldHMSLC5tYS5zdHJlYW1pbmcuYXBpLnYxLldyaXRl",
            "SW5mb1BhY2tldHNSZXF1ZXN0Gi0ubWEuc3RyZWFtaW5nLmFwaS52MS5Xcml0",
            "ZUluZm9QYWNrZXRzUmVzcG9uc2UoATLuAwoYRGF0YUZvcm1hdE1hbmFnZXJT",
            "ZXJ2aWNlEocBChhHZXRQYXJhbWV0ZXJEYXRhRm9ybWF0SWQSNC5tYS5zdHJl",
            "YW1pbmcuYXBpLnYxLkdldFBhcmFtZXRlckRhdGFGb3JtYXRJZFJlcXVlc3Qa",
            "NS5tYS5zdHJlYW1pbmcuYXBpLnYxLkdldFBhcmFtZXRlckRhdGFGb3JtYXRJ",
            "ZFJlc3BvbnNlEnsKFEdldEV2ZW50RGF0YUZvcm1hdElkEjAubWEuc3RyZWFt",
            "aW5nLmFwaS52MS5HZXRFdmVudERhdGFGb3JtYXRJZFJlcXVlc3QaMS5tYS5z",
            "dHJlYW1pbmcuYXBpLnYxLkdldEV2ZW50RGF0YUZvcm1hdElkUmVzcG9uc2US",
            "cgoRR2V0UGFyYW1ldGVyc0xpc3QSLS5tYS5zdHJlYW1pbmcuYXBpLnYxLkdl",
            "dFBhcmFtZXRlcnNMaXN0UmVxdWVzdBouLm1hLnN0cmVhbWluZy5hcGkudjEu",
            "R2V0UGFyYW1ldGVyc0xpc3RSZXNwb25zZRJXCghHZXRFdmVudBIkLm1hLnN0",
            "cmVhbWluZy5hcGkudjEuR2V0RXZlbnRSZXF1ZXN0GiUubWEuc3RyZWFtaW5n",
            "LmFwaS52MS5HZXRFdmVudFJlc3BvbnNlMtgCChhDb25uZWN0aW9uTWFuYWdl",
            "clNlcnZpY2USZgoNTmV3Q29ubmVjdGlvbhIpLm1hLnN0cmVhbWluZy5hcGku",
            "djEuTmV3Q29ubmVjdGlvblJlcXVlc3QaKi5tYS5zdHJlYW1pbmcuYXBpLnYx",
            "Lk5ld0Nvbm5lY3Rpb25SZXNwb25zZRJmCg1HZXRDb25uZWN0aW9uEikubWEu",
            "c3RyZWFtaW5nLmFwaS52MS5HZXRDb25uZWN0aW9uUmVxdWVzdBoqLm1hLnN0",
            "cmVhbWluZy5hcGkudjEuR2V0Q29ubmVjdGlvblJlc3BvbnNlEmwKD0Nsb3Nl",
            "Q29ubmVjdGlvbhIrLm1hLnN0cmVhbWluZy5hcGkudjEuQ2xvc2VDb25uZWN0",
            "aW9uUmVxdWVzdBosLm1hLnN0cmVhbWluZy5hcGkudjEuQ2xvc2VDb25uZWN0",
            "aW9uUmVzcG9uc2Uy1gIKE1BhY2tldFJlYWRlclNlcnZpY2USYgoLUmVhZFBh",
            "Y2tldHMSJy5tYS5zdHJlYW1pbmcuYXBpLnYxLlJlYWRQYWNrZXRzUmVxdWVz",
            "dBooLm1hLnN0cmVhbWluZy5hcGkudjEuUmVhZFBhY2tldHNSZXNwb25zZTAB",
            "EmsKDlJlYWRFc3NlbnRpYWxzEioubWEuc3RyZWFtaW5nLmFwaS52MS5SZWFk",
            "RXNzZW50aWFsc1JlcXVlc3QaKy5tYS5zdHJlYW1pbmcuYXBpLnYxLlJlYWRF",
            "c3NlbnRpYWxzUmVzcG9uc2UwARJuCg9SZWFkRGF0YVBhY2tldHMSKy5tYS5z",
            "dHJlYW1pbmcuYXBpLnYxLlJlYWREYXRhUGFja2V0c1JlcXVlc3QaLC5tYS5z",
            "dHJlYW1pbmcuYXBpLnYxLlJlYWREYXRhUGFja2V0c1Jlc3BvbnNlMAEy6AgK",
            "GFNlc3Npb25NYW5hZ2VtZW50U2VydmljZRJmCg1DcmVhdGVTZXNzaW9uEiku",
            "bWEuc3RyZWFtaW5nLmFwaS52MS5DcmVhdGVTZXNzaW9uUmVxdWVzdBoqLm1h",
            "LnN0cmVhbWluZy5hcGkudjEuQ3JlYXRlU2Vzc2lvblJlc3BvbnNlEl0KCkVu",
            "ZFNlc3Npb24SJi5tYS5zdHJlYW1pbmcuYXBpLnYxLkVuZFNlc3Npb25SZXF1",
            "ZXN0GicubWEuc3RyZWFtaW5nLmFwaS52MS5FbmRTZXNzaW9uUmVzcG9uc2US",
            "dQoSR2V0Q3VycmVudFNlc3Npb25zEi4ubWEuc3RyZWFtaW5nLmFwaS52MS5H",
            "ZXRDdXJyZW50U2Vzc2lvbnNSZXF1ZXN0Gi8ubWEuc3RyZWFtaW5nLmFwaS52",
            "MS5HZXRDdXJyZW50U2Vzc2lvbnNSZXNwb25zZRJpCg5HZXRTZXNzaW9uSW5m",
            "bxIqLm1hLnN0cmVhbWluZy5hcGkudjEuR2V0U2Vzc2lvbkluZm9SZXF1ZXN0",
            "GisubWEuc3RyZWFtaW5nLmFwaS52MS5HZXRTZXNzaW9uSW5mb1Jlc3BvbnNl",
            "EpIBChtHZXRTZXNzaW9uU3RhcnROb3RpZmljYXRpb24SNy5tYS5zdHJlYW1p",
            "bmcuYXBpLnYxLkdldFNlc3Npb25TdGFydE5vdGlmaWNhdGlvblJlcXVlc3Qa",
            "OC5tYS5zdHJlYW1pbmcuYXBpLnYxLkdldFNlc3Npb25TdGFydE5vdGlmaWNh",
            "dGlvblJlc3BvbnNlMAESjwEKGkdldFNlc3Npb25TdG9wTm90aWZpY2F0aW9u",
            "EjYubWEuc3RyZWFtaW5nLmFwaS52MS5HZXRTZXNzaW9uU3RvcE5vdGlmaWNh",
            "dGlvblJlcXVlc3QaNy5tYS5zdHJlYW1pbmcuYXBpLnYxLkdldFNlc3Npb25T",
            "dG9wTm90aWZpY2F0aW9uUmVzcG9uc2UwARKEAQoXVXBkYXRlU2Vzc2lvbklk",
            "ZW50aWZpZXISMy5tYS5zdHJlYW1pbmcuYXBpLnYxLlVwZGF0ZVNlc3Npb25J",
            "ZGVudGlmaWVyUmVxdWVzdBo0Lm1hLnN0cmVhbWluZy5hcGkudjEuVXBkYXRl",
            "U2Vzc2lvbklkZW50aWZpZXJSZXNwb25zZRJ4ChNBZGRBc3NvY2lhdGVTZXNz",
            "aW9uEi8ubWEuc3RyZWFtaW5nLmFwaS52MS5BZGRBc3NvY2lhdGVTZXNzaW9u",
            "UmVxdWVzdBowLm1hLnN0cmVhbWluZy5hcGkudjEuQWRkQXNzb2NpYXRlU2Vz",
            "c2lvblJlc3BvbnNlEnsKFFVwZGF0ZVNlc3Npb25EZXRhaWxzEjAubWEuc3Ry",
            "ZWFtaW5nLmFwaS52MS5VcGRhdGVTZXNzaW9uRGV0YWlsc1JlcXVlc3QaMS5t",
            "YS5zdHJlYW1pbmcuYXBpLnYxLlVwZGF0ZVNlc3Npb25EZXRhaWxzUmVzcG9u",
            "c2VCFUgDqgIQTUEuU3RyZWFtaW5nLkFQSWIGcHJvdG8z"));
      // Parses the bytes, links them with the three dependency descriptors, and binds the CLR
      // types. The file-level info lists one enum, InfoType, and no extensions, followed by one
      // entry per message in declaration order. Each entry gives a CLR type, its static Parser and
      // property names matched to fields by position. For example, ConnectionDetails passes eight
      // names, so its first field binds to DataSource and its eighth to ConsumerGroup. A null name
      // array, as for the four Write…Response types, binds no fields. The trailing nested null
      // arrays (one for CreateSessionRequest and UpdateSessionDetailsRequest, two for
      // GetSessionInfoResponse) mark nested descriptors that have no CLR class.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::MELRONIX.Streaming.OpenData.OpenDataReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::MELRONIX.Streaming.API.InfoType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.DataPacketDetails), global::MELRONIX.Streaming.API.DataPacketDetails.Parser, new[]{ "Message", "DataSource", "Stream", "SessionKey" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.WriteDataPacketRequest), global::MELRONIX.Streaming.API.WriteDataPacketRequest.Parser, new[]{ "Detail" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.WriteDataPacketsRequest), global::MELRONIX.Streaming.API.WriteDataPacketsRequest.Parser, new[]{ "Details" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.WriteInfoPacketRequest), global::MELRONIX.Streaming.API.WriteInfoPacketRequest.Parser, new[]{ "Message", "Type" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.WriteInfoPacketsRequest), global::MELRONIX.Streaming.API.WriteInfoPacketsRequest.Parser, new[]{ "Message", "Type" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.WriteDataPacketResponse), global::MELRONIX.Streaming.API.WriteDataPacketResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.WriteDataPacketsResponse), global::MELRONIX.Streaming.API.WriteDataPacketsResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.WriteInfoPacketResponse), global::MELRONIX.Streaming.API.WriteInfoPacketResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.WriteInfoPacketsResponse), global::MELRONIX.Streaming.API.WriteInfoPacketsResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetParameterDataFormatIdRequest), global::MELRONIX.Streaming.API.GetParameterDataFormatIdRequest.Parser, new[]{ "DataSource", "Parameters" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetParameterDataFormatIdResponse), global::MELRONIX.Streaming.API.GetParameterDataFormatIdResponse.Parser, new[]{ "DataFormatIdentifier" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetEventDataFormatIdRequest), global::MELRONIX.Streaming.API.GetEventDataFormatIdRequest.Parser, new[]{ "DataSource", "Event" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetEventDataFormatIdResponse), global::MELRONIX.Streaming.API.GetEventDataFormatIdResponse.Parser, new[]{ "DataFormatIdentifier" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetParametersListRequest), global::MELRONIX.Streaming.API.GetParametersListRequest.Parser, new[]{ "DataSource", "DataFormatIdentifier" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetParametersListResponse), global::MELRONIX.Streaming.API.GetParametersListResponse.Parser, new[]{ "Parameters" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetEventRequest), global::MELRONIX.Streaming.API.GetEventRequest.Parser, new[]{ "DataSource", "DataFormatIdentifier" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetEventResponse), global::MELRONIX.Streaming.API.GetEventResponse.Parser, new[]{ "Event" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.Connection), global::MELRONIX.Streaming.API.Connection.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.ConnectionDetails), global::MELRONIX.Streaming.API.ConnectionDetails.Parser, new[]{ "DataSource", "SessionKey", "Streams", "StreamOffsets", "MainOffset", "EssentialsOffset", "ExcludeMainStream", "ConsumerGroup" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.NewConnectionRequest), global::MELRONIX.Streaming.API.NewConnectionRequest.Parser, new[]{ "Details" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.NewConnectionResponse), global::MELRONIX.Streaming.API.NewConnectionResponse.Parser, new[]{ "Connection" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetConnectionRequest), global::MELRONIX.Streaming.API.GetConnectionRequest.Parser, new[]{ "Connection" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetConnectionResponse), global::MELRONIX.Streaming.API.GetConnectionResponse.Parser, new[]{ "Details" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.CloseConnectionRequest), global::MELRONIX.Streaming.API.CloseConnectionRequest.Parser, new[]{ "Connection" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.CloseConnectionResponse), global::MELRONIX.Streaming.API.CloseConnectionResponse.Parser, new[]{ "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.ReadPacketsRequest), global::MELRONIX.Streaming.API.ReadPacketsRequest.Parser, new[]{ "Connection" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.ReadPacketsResponse), global::MELRONIX.Streaming.API.ReadPacketsResponse.Parser, new[]{ "Response" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.ReadEssentialsRequest), global::MELRONIX.Streaming.API.ReadEssentialsRequest.Parser, new[]{ "Connection" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.ReadEssentialsResponse), global::MELRONIX.Streaming.API.ReadEssentialsResponse.Parser, new[]{ "Response" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.ReadDataPacketsRequest), global::MELRONIX.Streaming.API.ReadDataPacketsRequest.Parser, new[]{ "Request" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.ReadDataPacketsResponse), global::MELRONIX.Streaming.API.ReadDataPacketsResponse.Parser, new[]{ "Response" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.DataPacketRequest), global::MELRONIX.Streaming.API.DataPacketRequest.Parser, new[]{ "Connection", "IncludeParameters", "ExcludeParameters", "IncludeEvents", "ExcludeEvents", "IncludeMarkers" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.PacketResponse), global::MELRONIX.Streaming.API.PacketResponse.Parser, new[]{ "Packet", "Stream", "SubmitTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.CreateSessionRequest), global::MELRONIX.Streaming.API.CreateSessionRequest.Parser, new[]{ "DataSource", "Type", "Version", "UtcOffset", "Identifier", "AssociateSessionKey", "Details", "CreationTime" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.CreateSessionResponse), global::MELRONIX.Streaming.API.CreateSessionResponse.Parser, new[]{ "SessionKey", "NewSession", "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.EndSessionRequest), global::MELRONIX.Streaming.API.EndSessionRequest.Parser, new[]{ "DataSource", "SessionKey", "TerminationTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.EndSessionResponse), global::MELRONIX.Streaming.API.EndSessionResponse.Parser, new[]{ "EndSession", "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetCurrentSessionsRequest), global::MELRONIX.Streaming.API.GetCurrentSessionsRequest.Parser, new[]{ "DataSource" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetCurrentSessionsResponse), global::MELRONIX.Streaming.API.GetCurrentSessionsResponse.Parser, new[]{ "SessionKeys", "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetSessionInfoRequest), global::MELRONIX.Streaming.API.GetSessionInfoRequest.Parser, new[]{ "SessionKey" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetSessionInfoResponse), global::MELRONIX.Streaming.API.GetSessionInfoResponse.Parser, new[]{ "DataSource", "Identifier", "Type", "Version", "AssociateSessionKeys", "IsComplete", "Streams", "TopicPartitionOffsets", "MainOffset", "EssentialsOffset", "Details", "UtcOffset", "Success", "CreationTime", "TerminationTime" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetSessionStartNotificationRequest), global::MELRONIX.Streaming.API.GetSessionStartNotificationRequest.Parser, new[]{ "DataSource" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetSessionStartNotificationResponse), global::MELRONIX.Streaming.API.GetSessionStartNotificationResponse.Parser, new[]{ "SessionKey", "DataSource" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetSessionStopNotificationRequest), global::MELRONIX.Streaming.API.GetSessionStopNotificationRequest.Parser, new[]{ "DataSource" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.GetSessionStopNotificationResponse), global::MELRONIX.Streaming.API.GetSessionStopNotificationResponse.Parser, new[]{ "SessionKey", "DataSource" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.UpdateSessionIdentifierRequest), global::MELRONIX.Streaming.API.UpdateSessionIdentifierRequest.Parser, new[]{ "SessionKey", "Identifier" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.UpdateSessionIdentifierResponse), global::MELRONIX.Streaming.API.UpdateSessionIdentifierResponse.Parser, new[]{ "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.AddAssociateSessionRequest), global::MELRONIX.Streaming.API.AddAssociateSessionRequest.Parser, new[]{ "SessionKey", "AssociateSessionKey" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.AddAssociateSessionResponse), global::MELRONIX.Streaming.API.AddAssociateSessionResponse.Parser, new[]{ "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.UpdateSessionDetailsRequest), global::MELRONIX.Streaming.API.UpdateSessionDetailsRequest.Parser, new[]{ "SessionKey", "Details" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::MELRONIX.Streaming.API.UpdateSessionDetailsResponse), global::MELRONIX.Streaming.API.UpdateSessionDetailsResponse.Parser, new[]{ "Success" }, null, null, null, null)
          }));
    }
  }
}

#endregion Designer generated code
