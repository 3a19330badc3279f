/*
 * Builds a tree of named nodes addressed by '/'-separated paths. Each node holds its children by
 * name and links to its parent and to the tree root. AddNode creates any missing nodes along a
 * path and FindNode looks a node up. Update on a node runs its own step and then, through Invoke,
 * calls Update on its parent, so one call climbs the tree until it reaches a node with no parent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 读取消息树
/// </summary>
public class ReadMessageNode {

    public ReadMessageNode root;//指向根节点
    public ReadMessageNode parent;//父节点
    public Action<bool> action;//通知上一层
    public int type = 0;
    public string name;//标识
    public int num = 0;//数字，可留空
    public int hasRed;//自己发布的类别,-1无修改， 0无红点， 1有红点
    public int firstRed;//当hasRed按默认更新时，firsetRed为自己的
    public Dictionary<string, ReadMessageNode> children = new Dictionary<string, ReadMessageNode>();

    public ReadMessageNode(string name, ReadMessageNode root, ReadMessageNode parent, int type = 0)
    {
        this.name = name;
        this.hasRed = -1;
        this.parent = parent;
        this.root = root;
    }

	/// <summary>
	/// 需要注册的时候，通过路径添加一个节点；有得便返回，无则建新
	/// </summary>
	/// <returns>The node.</returns>
	/// <param name="path">Path.</param>
	public ReadMessageNode AddNode(string path){
		var arr = path.ToArray('/', true, true);
		// Paths always start from the root, whichever node AddNode is called on.
		ReadMessageNode node = this.root;
		ReadMessageNode parent = this.root;
		for(int i=0; i<arr.Length; i++){
			if(!node.children.ContainsKey(arr[i])){
				// The local parent never moves off root, so each new node gets this tree's root as
				// its root and the current node as its parent.
				node.children.Add(arr[i], new ReadMessageNode(arr[i], parent, node));
			}
			node = node.children[arr[i]];
		}
		return node;
	}

    
    
    /// <summary>
    /// 查找一个节点,找不到返回null
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public ReadMessageNode FindNode(string path){
        var arr = path.ToArray('/', true, true);
        var node = this.root;
		for(int i=0; i<arr.Length; i++){
            // A missing segment is skipped and the next one is looked up under the same node. For
            // example, with only a/b in the tree, "a/x/b" finds b.
            if (node.children.ContainsKey(arr[i])){
                node = node.children[arr[i]];
            }
        }

        if (node == this.root)
        {
            // The root itself is never returned, so a path that matches nothing gives null.
            return null;
        }
        else {
            return node;
        }
    
    }

	public void DeleteNode(string path){
		
	}

	/// <summary>
	/// 更新树
	/// </summary>
    public void Update()
    {
        //若节点没有子节点，则是元节点，根据私有hasRed进行修改
        if (this.children.Count == 0)
        {
            this.UpdateData();
        }
        else //若有子节点则子节点未涉及本节点的hasRed
        {
            foreach (var v in this.children.Values)
            {
                if (v.hasRed != 0)
                {
                }
            }
        }
        //主动上传
        this.Invoke();
    }

    protected void UpdateData()
    {
    }

    /// <summary>
    /// 上传
    /// </summary>
    public void Invoke()
    {
        if (this.parent != null)
        {
            // The recursion ends at a node whose parent is null.
            this.parent.Update();
        }
    }

    public void UpdateAll()
    {
    }
}
