using System;

// Delegate types of the n_* callbacks, named by their JNI shape: P for a pointer (the JNI
// environment and the Java object), I for an int, then the return type after the underscore
// (L for an object reference).
delegate int _JniMarshal_PP_I (IntPtr jnienv, IntPtr klass);
delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
delegate IntPtr _JniMarshal_PPI_L (IntPtr jnienv, IntPtr klass, int p0);
