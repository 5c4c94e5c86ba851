/*
 * Produces five-character session ids, drawing each character from a fixed 33-character pool with
 * a cryptographic random number generator.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace SELDETO.PCL.LiveFeedbackSolution
{
    public class LiveFeedbackIdGenerator
    {
        private const string LetterPool = "abcdefghijkmnpqrstuvwxyz123456789";
        private const int numberOfLetters = 5;

        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

        public static string GenerateSessionId()
        {
            return new string(Enumerable.Repeat(LetterPool, numberOfLetters)
                .Select(s => s[NextIndex(s.Length)]).ToArray());
        }

        private static int NextIndex(int length)
        {
            var buffer = new byte[4];
            random.GetBytes(buffer);
            // Four random bytes form a uint that is reduced modulo length, giving an index from 0
            // to length-1. For example, 100 % 33 gives 1, which selects 'b'.
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)length);
        }
    }
}
