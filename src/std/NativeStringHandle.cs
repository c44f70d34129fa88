/*
 * Copies one native string handle into another by passing both pointers to
 * Module1.CopyNativeString.
 */
namespace std
{
    internal unsafe struct NativeStringHandle
    {
        [System.Runtime.CompilerServices.SpecialName]
        public static void Assign(NativeStringHandle* target, NativeStringHandle* source)
        {
            Module1.CopyNativeString(target, source);
        }
    }
}
