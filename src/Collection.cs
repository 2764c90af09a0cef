/*
 * Plain data holder pairing two integers, an id and a num.
 */
using UnityEngine;


    internal class Collection
    {
        public int id;
        public int num;
    }
