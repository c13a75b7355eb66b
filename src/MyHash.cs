/*
 * Maps each row's first column to an array of its remaining columns; a repeated key makes
 * Hashtable.Add throw.
 */
using UnityEngine;
using System.Collections;

public class MyHash {
	public Hashtable hash = new Hashtable();
	
	public MyHash(string[,] str){
		
		int l1 = str.GetLength(0);
		int l2 = str.GetLength(1) - 1;
		
		
		for(int i=0;i<l1;i++){
			
			string[] keyValue = new string[l2];
			for(int j=0;j<l2;j++){
				keyValue[j] =  str[i,1+j];
			}
			hash.Add(str[i,0],keyValue);
		}
		
	}

}
