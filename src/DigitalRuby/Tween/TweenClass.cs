    /*
     * Supplies concrete tween types for Vector2, Vector3, Vector4, Color and Quaternion by handing
     * the generic Tween base an interpolation delegate. Each class pairs a private lerp method
     * with a cached static delegate field. Its parameterless constructor passes that field to the
     * base, so every instance of a type shares one delegate object. The blending itself is done by
     * Unity's built-in Lerp for each type, which clamps progress to the 0..1 range.
     */
    using UnityEngine;
    using System;
    namespace DigitalRuby.Tween
    {
        public class Vector2Tween : Tween<Vector2>
        {
            public Vector2Tween() : base(LerpFunc) { }

            private static Vector2 LerpVector2(ITween<Vector2> t, Vector2 start, Vector2 end, float progress)
            {
                return Vector2.Lerp(start, end, progress);
            }

            /// <summary>
            /// Static field initializers run before any instance constructor, so this delegate is
            /// already set when the constructor above passes it to the base.
            /// </summary>
            private static readonly Func<ITween<Vector2>, Vector2, Vector2, float, Vector2> LerpFunc = LerpVector2;
        }

        public class Vector3Tween : Tween<Vector3>
        {
            public Vector3Tween() : base(LerpFunc) { }

            private static Vector3 LerpVector3(ITween<Vector3> t, Vector3 start, Vector3 end, float progress)
            {
                return Vector3.Lerp(start, end, progress);
            }

            private static readonly Func<ITween<Vector3>, Vector3, Vector3, float, Vector3> LerpFunc = LerpVector3;
        }

        public class Vector4Tween : Tween<Vector4>
        {
            public Vector4Tween() : base(LerpFunc) { }

            private static Vector4 LerpVector4(ITween<Vector4> t, Vector4 start, Vector4 end, float progress)
            {
                return Vector4.Lerp(start, end, progress);
            }

            private static readonly Func<ITween<Vector4>, Vector4, Vector4, float, Vector4> LerpFunc = LerpVector4;
        }

        public class ColorTween : Tween<Color>
        {
            public ColorTween() : base(LerpFunc) { }

            private static Color LerpColor(ITween<Color> t, Color start, Color end, float progress)
            {
                return Color.Lerp(start, end, progress);
            }

            private static readonly Func<ITween<Color>, Color, Color, float, Color> LerpFunc = LerpColor;
        }

        public class QuaternionTween : Tween<Quaternion>
        {
            public QuaternionTween() : base(LerpFunc) { }

            private static Quaternion LerpQuaternion(ITween<Quaternion> t, Quaternion start, Quaternion end, float progress)
            {
                // Quaternion.Lerp blends components and normalizes the result, which is cheaper
                // than Slerp but turns at uneven speed over large angles.
                return Quaternion.Lerp(start, end, progress);
            }

            private static readonly Func<ITween<Quaternion>, Quaternion, Quaternion, float, Quaternion> LerpFunc = LerpQuaternion;
        }
    }
