/*
 * Reads and writes a tree of named nodes and attributes in a compact binary layout.
 * F3BinNode.Parse moves one shared cursor p, passed by ref, through a byte array. It reads a
 * header byte that marks a node and gives the width of the child count, then the name, attributes,
 * value and children, recursing into each child. F3BinNode.Write sends the same fields to a Stream
 * in the same order, so the two must change together. Name lookups resume after the previous hit,
 * so repeated calls with one name step through children that share that name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// An attribute is a name followed by a value, both handled by base-class helpers; Parse and Write
/// must keep that order.
/// </summary>
public class F3BinAttrib : F3BinBase {
    public F3BinAttrib(){}
    public F3BinAttrib(string name){
        SetName(name);
    }

    public F3BinAttrib(uint name){
        SetName(name);
    }

    /// <summary>
    /// Advances p past the name and then the value; on false, p may already have moved partway.
    /// </summary>
    public bool Parse(byte[] data, ref int p){
        if(!ParseName(data,ref p)) return false;
        if(!ParseValue(data,ref p)) return false;
        return true;
    }

    public  bool Write(Stream stream) {
        if(!WriteName(stream)) return false;
        if(!WriteValue(stream)) return false;
        return true;
    }
}

public class F3BinNode : F3BinBase {
    public List<F3BinAttrib> attributes;
    public List<F3BinNode> subNodes;

    /// <summary>
    /// Search cursors for the rotating lookups; -1 makes the next search start at index 0.
    /// </summary>
    protected int lastFoundNode = -1;
    protected int lastFoundAttr = -1;

    public F3BinNode(){}
    public F3BinNode(string name){
        SetName(name);
    }

    public F3BinNode(uint name){
        SetName(name);
    }

    public int SubNodeCount(){
        if(subNodes == null) return 0;
        return subNodes.Count;
    }

    public int AttribCount(){
        if(attributes == null) return 0;
        return attributes.Count;
    }

    /// <summary>
    /// The search starts one past the last hit and wraps around. With children A,B,A, the first
    /// call finds index 0, the second starts at 1 and finds index 2, and the third wraps to 0. A
    /// miss resets the cursor to -1. The cursor is shared by both overloads and by all names.
    /// </summary>
    public F3BinNode GetSubNode(string name){
        if(subNodes == null) return null;
        int scount = subNodes.Count;
        lastFoundNode++;
        if(lastFoundNode >= scount) lastFoundNode = 0;

        for(int i=lastFoundNode;i<scount;i++){
            if(subNodes[i].IsEqualName(name)){
                lastFoundNode = i;
                return subNodes[i];
            }
        }

        for(int i=0;i<lastFoundNode;i++){
            if(subNodes[i].IsEqualName(name)){
                lastFoundNode = i;
                return subNodes[i];
            }
        }

        lastFoundNode = -1;
        return null;
    }

    /// <summary>
    /// Same rotating search as the string overload, sharing its cursor.
    /// </summary>
    public F3BinNode GetSubNode(uint name){
        if(subNodes == null) return null;
        int scount = subNodes.Count;
        lastFoundNode++;
        if(lastFoundNode >= scount) lastFoundNode = 0;

        for(int i=lastFoundNode;i<scount;i++){
            if(subNodes[i].IsEqualName(name)){
                lastFoundNode = i;
                return subNodes[i];
            }
        }

        for(int i=0;i<lastFoundNode;i++){
            if(subNodes[i].IsEqualName(name)){
                lastFoundNode = i;
                return subNodes[i];
            }
        }

        lastFoundNode = -1;
        return null;
    }

    public F3BinNode GetSubNodeByIndex(int index){
        if(subNodes == null) return null;
        if(index < 0 || index >= subNodes.Count) return null;
        return subNodes[index];
    }

    /// <summary>
    /// Same rotating search as GetSubNode, with its own cursor for attributes.
    /// </summary>
    public F3BinAttrib GetAttribute(string name){
        if(attributes == null) return null;
        int acount = attributes.Count;
        lastFoundAttr++;
        if(lastFoundAttr >= acount) lastFoundAttr = 0;
 
        for(int i=lastFoundAttr;i<acount;i++){
            if(attributes[i].IsEqualName(name)) {
                lastFoundAttr = i;
                return attributes[i];
            }
        }
        for(int i=0;i<lastFoundAttr;++i){
            if(attributes[i].IsEqualName(name)) {
                lastFoundAttr = i;
                return attributes[i];
            }
        }       

        lastFoundAttr = -1;
        return null;
    }

    public F3BinAttrib GetAttribute(uint name){
        if(attributes == null) return null;
        int acount = attributes.Count;
        lastFoundAttr++;
        if(lastFoundAttr >= acount) lastFoundAttr = 0;
 
        for(int i=lastFoundAttr;i<acount;i++){
            if(attributes[i].IsEqualName(name)) {
                lastFoundAttr = i;
                return attributes[i];
            }
        }
        for(int i=0;i<lastFoundAttr;++i){
            if(attributes[i].IsEqualName(name)) {
                lastFoundAttr = i;
                return attributes[i];
            }
        }       

        lastFoundAttr = -1;
        return null;
    }

    /// <summary>
    /// A zero capacity leaves the list null, so the count methods still report 0.
    /// </summary>
    public void PrepareAttribSpace(int capacity){
        if(capacity == 0) return;
        if(attributes == null) attributes = new List<F3BinAttrib>();
        attributes.Capacity = capacity;
    }

    public void PrepareSubNodeSpace(int capacity){
        if(capacity == 0) return;
        if(subNodes == null) subNodes = new List<F3BinNode>();
        subNodes.Capacity = capacity;
    }

    /// <summary>
    /// Creates the list on first use and returns the node it was given.
    /// </summary>
    public F3BinNode AddSubNode(F3BinNode node){
        if(subNodes == null) PrepareSubNodeSpace(1);
        if(subNodes != null) subNodes.Add(node);
        else {
        }
        return node;
    }

    public F3BinAttrib AddAttribute(F3BinAttrib attr){
        if(attributes == null) PrepareAttribSpace(1);
        if(attributes != null) attributes.Add(attr);
        else {
        }

        return attr;
    }

    public bool Parse(byte[] data, ref int p){
        if(p >= data.Length) return false;

        // The header byte is only accepted as a node if every bit of NODE_ID_MASK is set.
        if( (data[p] & NODE_ID_MASK) != NODE_ID_MASK) return false;
        int subcount = 0;
        // The low bits give the byte width of the child count: 0 means no children, and 1, 2 or 4
        // mean a count of that width. Any other width fails below.
        int pex = data[p] & NODE_SUBNUM_MASK;
        ++p;
        if(p +pex >= data.Length) return false;

        if(pex == 0) {
        }
        else if(pex == 1) {
            subcount = data[p]; ++p;
        }
        else if(pex == 2) {
            // BitConverter reads in machine byte order, matching the GetBytes calls in Write.
            subcount = System.BitConverter.ToUInt16(data,p); p +=2;
        }
        else if(pex == 4) {
            subcount = (int)System.BitConverter.ToUInt32(data,p); p +=4;
        }
        else { return false;
        }

        if(!ParseName(data,ref p)) return false;
        if(!ParseAttributes(data,ref p)) return false;
        if(!ParseValue(data,ref p)) return false;

        // Each child needs at least one header byte, so a count larger than the remaining bytes
        // cannot be valid. This check also rejects a large UInt32 that turned negative when cast
        // to int.
        if(subcount < 0 || subcount > data.Length - p) return false;

        if(subcount > 0){
            PrepareSubNodeSpace(subcount);
            for(int i=0;i< subcount;++i){
                F3BinNode node = new F3BinNode();
                // The child parses from the same cursor, so p ends after the whole subtree.
                if(!node.Parse(data,ref p)) return false;
                AddSubNode(node);
            }
        }
        return true;
    }

    private  bool ParseAttributes(byte[] data, ref int p) {
        if(p >= data.Length) return false;
        // The attribute count is a single byte, so there are at most 255 attributes, which matches
        // the limit in WriteAttributes.
        int acount = data[p];
        ++p;
        if(acount == 0) return true;
        PrepareAttribSpace(acount);
        for(int i=0;i<acount;++i){
            F3BinAttrib attrib = new F3BinAttrib();
            if(!attrib.Parse(data,ref p)) return false;
            AddAttribute(attrib);
        }
        return true;
    }

    public bool Write(Stream stream) {
        int subcount = subNodes == null ? 0 : subNodes.Count;

        byte subsize = 0;
        // Picks the narrowest count width: 200 children use 1 byte, 300 use 2 and 70000 use 4.
        if(subcount > UInt16.MaxValue) subsize = 4;
        else if(subcount > 255) subsize = 2;
        else if(subcount > 0) subsize = 1;
        else subsize = 0;

        // Combines the node marker with the count width, which Parse splits apart again.
        byte nodemeta = (byte)(NODE_ID_MASK | subsize);
        stream.WriteByte(nodemeta);

        byte[] subbytes = null;
        if(subsize == 0) {
        }
        else if(subsize == 1) {
            stream.WriteByte((byte)subcount); 
        }
        else if(subsize == 2) {
            subbytes = System.BitConverter.GetBytes((UInt16)subcount); 
            stream.Write(subbytes,0,subbytes.Length);
        }
        else if(subsize == 4) {
             subbytes = System.BitConverter.GetBytes((UInt32)subcount); 
            stream.Write(subbytes,0,subbytes.Length);
        }

        if(!WriteName(stream)) return false;
        if(!WriteAttributes(stream)) return false;
        if(!WriteValue(stream)) return false;

        if(subcount > 0){
            for(int i=0;i< subcount;++i){
                // Children are written after the value, in list order, as Parse expects.
                if(!subNodes[i].Write(stream)) return false;
            }
        }
        return true;
    }

    private bool WriteAttributes(Stream stream){
        int acount = attributes == null ? 0 : attributes.Count;
        // The count must fit in one byte. A failure here leaves the header and name already
        // written to the stream.
        if(acount >= 256) return false;
        stream.WriteByte((byte)acount); 
        for(int i=0;i<acount;++i){
            if(!attributes[i].Write(stream)) return false;
        }
        return true;
    }
}
