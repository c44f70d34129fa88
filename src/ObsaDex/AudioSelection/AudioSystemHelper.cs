/*
 * Enumerates wave-input devices into MasterAudioDevice objects and provides guards that turn
 * native failures into exceptions. GetAudioDevices takes the device count from
 * Module1.waveInGetNumDevs, builds one entry per index through BuildNewAudioDevice and drops any
 * index whose build throws. The Check helpers throw a plain Exception with the given message. The
 * three control predicates read a mixer control's type or flags word at a fixed byte offset and
 * test it against the constants.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObsaDex.AudioSelection
{
    public partial class AudioSystemHelper
    {
        private const int ControlTypeClassMask = unchecked((int)0xF0000000);
        private const int ControlTypeClassList = 0x70000000;
        private const int ControlUniformFlag = 1;
        private const int ControlMultipleFlag = 2;

        public static List<MasterAudioDevice> GetAudioDevices()
        {
            List<MasterAudioDevice> devices = new List<MasterAudioDevice>();
            uint deviceCount = Module1.waveInGetNumDevs();

            // Indexes run from 0 to count minus 1, and a count of zero returns an empty list;
            // because failed devices are skipped, a list position can differ from the device
            // index.
            for (int deviceIndex = 0; deviceIndex < (int)deviceCount; deviceIndex++)
            {
                try
                {
                    devices.Add(BuildNewAudioDevice(deviceIndex));
                }
                catch (Exception)
                {
                    //A device that cannot be read is left out of the list.
                }
            }

            return devices;
        }

        private static void CheckMMResult(uint result, string failedMessage)
        {
            if (result != 0)
            {
                throw new Exception(failedMessage);
            }
        }

        private static unsafe void DecrementLengthToRemoveNullTerminator(int* length)
        {
            *length = *length - 1;
        }

        /// <summary>
        /// Any nonzero HRESULT throws, including positive values, so only exactly zero passes.
        /// </summary>
        private static void CheckHResult(int hr, string failedMessage)
        {
            if (hr != 0)
            {
                throw new Exception(failedMessage);
            }
        }

        private static unsafe void CheckForAllocationFailure(void* allocatedPointer, string failedMessage)
        {
            if (allocatedPointer == null)
            {
                throw new Exception(failedMessage);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private static unsafe bool IsControlAList(tagMIXERCONTROLW* control)
        {
            // The type word is masked down to its top four bits, e.g. 0x70010000 & 0xF0000000
            // gives 0x70000000, which counts as a list.
            int controlType = *(int*)((byte*)control + 8);
            return (controlType & ControlTypeClassMask) == ControlTypeClassList;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private static unsafe bool IsControlUniform(tagMIXERCONTROLW* control)
        {
            int controlFlags = *(int*)((byte*)control + 12);
            return (controlFlags & ControlUniformFlag) == ControlUniformFlag;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private static unsafe bool HasMultipleItemsPerChannel(tagMIXERCONTROLW* control)
        {
            int controlFlags = *(int*)((byte*)control + 12);
            return (controlFlags & ControlMultipleFlag) == ControlMultipleFlag;
        }
    }
}

//THIS IS ATL STUFF!
namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    unsafe internal struct CStringPointer
    {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void SetFromCString(CStringPointer* target, CStringPointer* source)
        {
            CStringData* data;

            // The stored pointer is handled as a 32-bit int, matching the struct's 4-byte size;
            // the address 16 bytes before it goes to CloneCStringData, and the returned address
            // plus 16 is written into target.
            data = Module1.CloneCStringData(*(int*)source - 16);
            *(int*)target = (int)data + 16;
        }
    }
}

namespace std
{
    unsafe internal struct NativeVectorHandle
    {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void CopyFrom(NativeVectorHandle* target, NativeVectorHandle* source)
        {
            Module1.AssignNativeStringView(target, source);
        }
    }
}
