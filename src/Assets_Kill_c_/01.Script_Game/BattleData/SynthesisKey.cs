/*
 * Static table of key-combining rules: how many keys of one ID are needed to combine into a new
 * key ID. Rows are loaded once from XML through InitXml and looked up with canSynthesis.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
public class SynthesisKey
{
    public SynthesisKey()
    {
    }
    public int synthesisKeyId{get;set;}
    public int needAmount { get; set; }
    public int newKeyId { get; set; }
}
public class SynthesisKeyHelper {

    private Dictionary<int, SynthesisKey> keys = new Dictionary<int, SynthesisKey>();
    
        public SynthesisKeyHelper (){}

        private static SynthesisKeyHelper inst = new SynthesisKeyHelper();

        public static void InitXml(string keyId,string amount,string newKeyId)
        {
            var s = new SynthesisKey()
            {
                synthesisKeyId = int.Parse(keyId),
                needAmount = int.Parse(amount),
                newKeyId = int.Parse(newKeyId)
            };
            // A repeated key ID throws, because Dictionary.Add rejects duplicates.
            inst.keys.Add(s.synthesisKeyId, s);
        }

        public static bool canSynthesis(int keyId,int keyCnt)
        {
            // Unknown key IDs return false. Example: needAmount 5 with keyCnt 5 returns true, and
            // with keyCnt 4 returns false.
            if (inst.keys.ContainsKey(keyId) && inst.keys[keyId].needAmount <= keyCnt)
                return true;
            return false;
        }
}
