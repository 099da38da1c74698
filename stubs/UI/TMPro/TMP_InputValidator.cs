// Stand-in for TMPro.TMP_InputValidator (TextMeshPro package): the asset type the project's input validators derive from.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
