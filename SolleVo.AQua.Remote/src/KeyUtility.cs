using System;
using System.Text;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Holds the public key that SetLicense checks licence keys against. Its private half is kept
    /// nowhere, so no licence key can be made for it.
    /// </summary>
    internal static class KeyUtility
    {
        private const string csPublicKey = "<RSAKeyValue><Modulus>6/D3gL3Akqlt7p+jWLsysNjcaX5Nq/AGhMNDUM6KSpIB0NGoh6NKPeZfpVxwvbEvxOCXickAMQtWkV/8Vqg8EEqadEJH9zfSD8vp0Z/4Vi2KCsBpMkEFf09vLqDQMonvmddgSPmG3tJ6ibOI2a1pCcKcH6qgqZuvXdG3O3bsnOzvi3VmGnHNtIbCNWQdkBM1jt1jUDEby/BRD06pj4cIvO/3i0Yob31VvZ6gSRhrGhtOoFT9/h/zlQoNN9cj1gvCYaBnLiPwmkaNnz9hPNgvlSZUVXKakjKRhEQpI5HfZtEJSHTrvC3llMX8UUQ/M0zLAeKIZIUc69WHXLItKVxxwQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// The public key as base64 of its ASCII RSAKeyValue XML.
        /// </summary>
        internal static string GetKey()
        {
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(csPublicKey));
        }
    }
}
