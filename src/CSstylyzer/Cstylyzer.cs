/*
 * The command-line entry point that checks a code-style target across many files. It parses a path
 * and file pattern, makes that folder the current directory, and analyses each matching file in
 * turn. For each file, one loop reads semi-expressions and hands each to several detectors and
 * helpers. These count expressions and prologue comments, track functions, scan identifiers and
 * check indentation. Results go through Coracle, whose static state lets the instance that flushes
 * and the instance that reports share data. The over-limit functions gathered from all files print
 * once at the end.
 */
using System;
using System.IO; 
using CSsemi;
using CSgrammar;
using CSoracle;

namespace CSstylyzer
{
  class Cstylyzer
  {[STAThread]
   static void Main(string[] args)
    {string argPath="";
          string argPattern="";
      // A false result, including after help or ?, prints the invalid-arguments message and ends
      // the program.
      if(!processArg(args,ref argPath,ref argPattern))
         {System.Console.Write("\n\n  invalid command line arguments, try stylyzer help or stylyzer ?\n\n");
        
          return;
         }	
      try
      {argPath=System.IO.Path.GetFullPath(argPath);
      System.IO.Directory.SetCurrentDirectory(argPath);
      string[] files = System.IO.Directory.GetFiles(argPath,argPattern); 
      System.Console.Write("\n now all files in given directory \n");
      // Coracle fields are static, so cRef.flush below clears the same data that cObj later
      // displays and writes.
      Coracle cObj=new Coracle();
      foreach(string fname in files)
       {display(fname);
      Coracle cRef=new Coracle();
      cRef.flush();
       CSemiExp semi = new CSemiExp();
      // A file that cannot be opened returns from Main, which skips the remaining files and
      // dispOverLimit.
      if(!semi.open(System.IO.Path.GetFileName(fname),argPath))
     {Console.Write("\n  can't open file {0}\n\n", System.IO.Path.GetFileName(fname));
      return;
        }

  
      System.Console.Write(
        "\n  Analyzing file {0}\n ----------------------------------\n",System.IO.Path.GetFileName(fname));
       
       
      proDetctr pdr=new proDetctr();
      CFuncDet cf=new CFuncDet();
     uniVar vObj=new uniVar();
      identationChecker idObj=new identationChecker();
      idObj.reset();
        funOpr fo=new funOpr();
        string funcName="";
         int commentCount=0;
         int exprCount=0;
         string str=""; 
         // Within each pass the steps run in this order: variable check or expression count,
         // prologue detection, function detection, function operations, identifier scan and
         // indentation check.
         while (semi.getSemi())
     {str=semi.displayStr();
     
        if(vObj.match(semi))
         {vObj.doOperation(str);
      }else
     if(str[str.Length - 2].Equals(';'))
      { char[] delim = { ' ', '\t', '\r', '\f' };
        string str1=str.Trim(delim);
          if(str1.Length>1)
           {exprCount++;
        }
          }
    
      
      
      // Each prologue match counts as one comment.
      if(pdr.match(semi))
        {commentCount=commentCount+1;
         pdr.doProSearch();
         pdr.otherSearch();
      }
      // A detected function start gives fo the new function's name; fo.doOperation still runs on
      // every semi-expression.
      if(cf.match(semi))
        {funcName=cf.name();
            fo.initialize(funcName); 
        }
        fo.doOperation(str,semi);
       idntScanner isc = new idntScanner();
        isc.scan(semi.displayStr()); 
       
     idObj.checker(semi);
       
       
        }
      
    cObj.display(); 
    // This call also stores the counts fileWrite writes, so it must come first.
    cObj.display(idObj.retScopes(),commentCount,exprCount,semi.lines()); 
     
     semi.close();
     System.Console.Write("\n");
     
        cObj.fileWrite(fname);    
      }
     
     // flush never clears overLimit, so this list covers every file analysed.
     cObj.dispOverLimit();
     }
     
     catch(Exception except)
      {System.Console.Write("could not perform the requested operation ---\n {0}",except.ToString());
      }
      }

  /// <summary>
  /// Accepts one argument, or two when the second is "/ident". "/ident" sets Coracle's static
  /// showIdent, which Main's instance then sees.
  /// </summary>
  public static  bool processArg(string[] args,ref string argPath,ref string argPattern){
    
    
    string path="";
    string pattern="";
    Coracle cObj=new Coracle();
    System.Console.Write("\n  C# code Style Analyzer  \n ============================\n");
    System.Console.Write("\n\n no of arguments: {0}",args.Length);
    if(args.Length>0)
      System.Console.Write("\n and the argument is {0}",args[0]);
    if(args.Length<1)
      return false;
    if(args.Length==2 && !args[1].Equals("/ident"))  
      return false;
    if (args.Length==2 && args[1].Equals("/ident"))
      cObj.showIdentifiers(true);
    if(args[0].Equals("help") || args[0].Equals("?"))
      {
	System.Console.Write("\n\n\nstylyzer- c# code style analyzer\n");
       System.Console.Write("\n  specify the path and file pattern after stylzer to execute");
	System.Console.Write("\n  example: >stylyzer c:\\temp\\*.cs");
        System.Console.Write("\n  to list all identifiers give /ident after path\n\n");
	System.Console.Write( "\n  various file patterns that can be used *.cs , *.*, a*.cs");
	return false;
      }
      // Example: "c:\temp\*.cs" gives path "c:\temp" and pattern "*.cs". A bare "c:\temp" gives
      // pattern "temp", which fails the extension check. A bare root has no parent and is its own path.
      path=System.IO.Path.GetDirectoryName(args[0]) ?? args[0];
      pattern=System.IO.Path.GetFileName(args[0]);
      // An argument ending in a separator, such as "c:\temp\", gives an empty pattern, which
      // defaults to "*.cs".
      if(pattern.Equals(""))
	pattern="*.cs";
      if(path.Equals(""))
	path="./";
      if(!pattern.EndsWith(".cs") && !pattern.EndsWith(".*"))
        return false;
      
      // The pattern is cut at its first dot and ".cs" is added, so "a*.*" becomes "a*.cs".
      if(pattern.EndsWith(".*"))
	{string rem=pattern.Substring(0,pattern.IndexOf('.'));
	  rem=rem+".cs";
	  pattern=rem;
	}
      System.Console.Write("\npath: {0}\n  pattern: {1}",path,pattern);
	argPath=path;
	argPattern=pattern;
      return true;
      }
  public static void display(string fname,long size,DateTime dt)
    {System.Console.Write("\n ================================================");
      System.Console.Write("\n {0,30}\n",fname);
	System.Console.Write("\n size: {0}\n last modified: {1}",size,dt);
	
      System.Console.Write("\n ================================================\n");
    }

  /// <summary>
  /// Looks up the file's name, size and last write time, then prints them in a banner.
  /// </summary>
  public static void display(string file)
  {
        System.Console.Write("\n\n\n\n");
        string name = System.IO.Path.GetFileName(file);
        FileInfo fi = new FileInfo(file);
        DateTime dt =System.IO.File.GetLastWriteTime(file);
        display(name, fi.Length, dt);
  }	


  }



}
