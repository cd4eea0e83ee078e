/*
 * Gathers the results of analysing one source file and reports them both to the console and as an
 * XML file. While a file is scanned, callers feed it prologue extracts and section headings,
 * per-function line counts and complexities, and identifier and variable occurrences. After the
 * scan, display() prints the collected data. display(int,int,int,int) stores the file totals that
 * allSummary later writes, so it must run before fileWrite. Entries that break the size or
 * complexity limits collect in overLimit across files, and dispOverLimit prints them once at the
 * end.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO; 
using System.Reflection; 
namespace CSoracle{

  /// <summary>
  /// All fields are static, so every instance shares one set of results. flush resets the per-file
  /// lists but not overLimit, showIdent or the saved counts.
  /// </summary>
  class Coracle{
    /// <summary>
    /// Prologue extracts in the order they were inserted; both display and prologueWriter print
    /// them in this order.
    /// </summary>
    private static ArrayList prologInfo=new ArrayList();
    /// <summary>
    /// funcName, funcLines and funcCC are parallel lists in which index i describes one function.
    /// Only insert(fname,nLines,cc) appends to them, adding to all three at once so they stay
    /// aligned.
    /// </summary>
    private static ArrayList funcName=new ArrayList();
    private static ArrayList funcLines=new ArrayList();
    private static ArrayList funcCC=new ArrayList();
    /// <summary>
    /// Maps each name to its occurrence count, stored as a boxed int, so every read must cast back
    /// to int.
    /// </summary>
    private static Hashtable identifiers=new Hashtable();
    private static Hashtable variables=new Hashtable();
    private static ArrayList lineno=new ArrayList();
    private static ArrayList bracketLine=new ArrayList();
    private static ArrayList depthLine=new ArrayList();
    /// <summary>
    /// A flat list of triples (name, lines, complexity); dispOverLimit walks it three entries at a
    /// time.
    /// </summary>
    private static ArrayList overLimit=new ArrayList();
    /// <summary>
    /// Written by display(int,int,int,int) and read by allSummary when the XML is built.
    /// </summary>
    private static int pscopeCount,pcommentCount,pexprCount,pnLines;
    private static bool manualInfo=false,maintainanceInfo=false,showIdent=false;
    
    /// <summary>
    /// Clears the per-file lists and both section flags; the caller runs this before each new file.
    /// </summary>
    public void flush(){manualInfo=false;
    maintainanceInfo=false;
      prologInfo.Clear();
      funcCC.Clear();
      funcLines.Clear();
      funcName.Clear();
      identifiers.Clear();
      variables.Clear();
      lineno.Clear();
      bracketLine.Clear();
      depthLine.Clear();}
      


    public void showIdentifiers(bool val){
	showIdent=val;
      }
    /// <summary>
    /// Appends the value passed in.
    /// </summary>
    public void lineList(int nLines){lineno.Add(nLines);}

    /// <summary>
    /// Prints one row per triple, so insert("Parse",60,4) prints the row "Parse 60 4". Stepping by
    /// three relies on every over-limit insert adding exactly three entries.
    /// </summary>
    public void dispOverLimit(){
      if (overLimit.Count>0)
      {
        System.Console.Write("\n\nfunction exceeding limit (cc>10 or lines>50)");
	System.Console.Write("\n================================================");
	for(int i=0;i<overLimit.Count;i=i+3)
          System.Console.Write("\n{0,-10} {1,4} {2,4}",overLimit[i],overLimit[i+1],overLimit[i+2]);
	System.Console.Write("\n\n");
      }
    }
      public void insert(string str){prologInfo.Add(str);}
     
      /// <summary>
      /// The headings must match exactly and case-sensitively. Any other string leaves both flags
      /// as they are, and only flush sets them back to false.
      /// </summary>
      public void manInfo(string str)
	{
	if(str.Equals("Module Operations") || str.Equals("Public Interface"))
	  manualInfo=true;
	if(str.Equals("Build Process") || str.Equals("Maintainance History")) 
	  maintainanceInfo=true;
      }

     /// <summary>
     /// The limits are strict: cc 11 with 20 lines is listed, but cc 10 with 50 lines is not.
     /// </summary>
     public void insert(string fname,int nLines,int cc){
        funcName.Add(fname);
        funcLines.Add(nLines);
        funcCC.Add(cc);
        if(cc>10 || nLines>50){
        overLimit.Add(fname);
        overLimit.Add(nLines);
	overLimit.Add(cc);
        }
     
      }
     /// <summary>
     /// The first sighting stores 1 and each later sighting adds 1, so identifiers.Count is the
     /// number of distinct names.
     /// </summary>
     public void insertIdentifier(string ident){
        if(!identifiers.Contains(ident))
          identifiers.Add(ident,1);
        else
          identifiers[ident]=((int)identifiers[ident])+1;
      }

      /// <summary>
      /// Works like insertIdentifier; variables.Count is what display and allSummary report as the
      /// unique variable names.
      /// </summary>
      public void insertVariables(string ident){
        if(!variables.Contains(ident))
          variables.Add(ident,1);
        else
          
          variables[ident]=((int)variables[ident])+1; 
      }

      /// <summary>
      /// Appends the pair to two parallel lists.
      /// </summary>
      public void bracketDepth(int key,int val)
        {bracketLine.Add(key);
         depthLine.Add(val);
        }

  /// <summary>
  /// Prints the prologue extracts, then the two section flags, then one table row per function,
  /// then funcSummary. It lists identifiers only when showIdent is set. Hashtable enumeration order
  /// is unspecified, so identifiers may print in any order.
  /// </summary>
  public void display(){
        System.Console.Write("\n prologue related info\n ----------------------- ");
	if(prologInfo.Count==0)
	  System.Console.Write("\n* no prologue info found");
	else
	  {System.Console.Write("\n* Prologue info present, some brief extracts:\n");
	    foreach(string i in prologInfo)
	      System.Console.Write("\n   "+i);
	  }
	if(manualInfo)
		System.Console.Write("\n\n* Manual Information present");
	else
		System.Console.Write("\n* no Manual Information present");
		if(maintainanceInfo)
		System.Console.Write("\n* Maintainanace Information present");
	else
		System.Console.Write("\n * no Maintainanace Information present");
	System.Console.Write("\n\n\n Function name,      lines,  complexity");
	System.Console.Write("\n ---------------------------------------");
        for( int i=0;i<funcCC.Count;i++)
	  System.Console.Write("\n {0,-20} {1,-6} {2,-6}",funcName[i],funcLines[i],funcCC[i]);
	funcSummary();
        if(showIdent)
	  {System.Console.Write("\n\n* now listing all identifiers");
            System.Console.Write("\n-----------------------------------\n");
            foreach(DictionaryEntry x in identifiers)
              System.Console.Write("{0}: {1}   ",x.Key,x.Value); 
	  }
      }

  /// <summary>
  /// Saves the totals in static fields for allSummary before printing them, together with the table
  /// sizes.
  /// </summary>
  public void display(int scopeCount,int commentCount,int exprCount, int nLines)
  { pscopeCount=scopeCount;
    pcommentCount=commentCount;
    pexprCount=exprCount;
    pnLines=nLines; 
    System.Console.Write("\n\n some other useful information");
    System.Console.Write("\n ------------------------------"); 
    System.Console.Write("\n no of unique variable names: {0}",variables.Count);
    System.Console.Write("\n no of identifier names: {0}",identifiers.Count);
    System.Console.Write("\n total lines in file: {0}",nLines);
    System.Console.Write("\n total comments: {0}",commentCount);
    System.Console.Write("\n total expressions: {0}",exprCount);
    System.Console.Write("\n number of lexical scopes: {0}",scopeCount);
    System.Console.Write("\n ");
    System.Console.Write("\n ");
  }
    /// <summary>
    /// Makes two passes over the list: the first finds the maximum and the second prints every
    /// function equal to it. Ties therefore print several lines; line counts [12,40,40] print two
    /// "largest" lines. The complexity pass reads funcCC[0] under the funcLines guard, which holds
    /// because insert keeps the lists the same length.
    /// </summary>
    public void funcSummary()
      { System.Console.Write("\n\n functions related summary");
        System.Console.Write("\n ----------------------------");
	System.Console.Write("\n total no of functions: {0}",funcName.Count);

	//find larget function

	if(funcLines.Count>0)
{int largest=(int)funcLines[0];
	for(int i=1;i<funcLines.Count;i++)
	  {if(largest<(int)funcLines[i])
	      largest=(int)funcLines[i];
	  }
	for(int i=0;i<funcLines.Count;i++)
	  {if(largest==(int)funcLines[i])
	      System.Console.Write("\n largest function is {0} and size is {1} lines",funcName[i],funcLines[i]);
	  }
	
	      //find most complex function
	largest=(int)funcCC[0];
	for(int i=1;i<funcCC.Count;i++)
	  {if(largest<(int)funcCC[i])
	      largest=(int)funcCC[i];
	     }
	for(int i=0;i<funcCC.Count;i++)
	  {if(largest==(int)funcCC[i])
	      System.Console.Write("\n most complex function is {0} and complexity is {1} lines",funcName[i],funcCC[i]);
	  }
}
      }

    /// <summary>
    /// Writes the XML report for the file, taking the name, folder, size and last write time from
    /// the source file itself.
    /// </summary>
    public void fileWrite(string name)
      {
        string Name = Path.GetFileName(name);
        string path = Path.GetDirectoryName(name);
        FileInfo fi = new FileInfo(name);
        DateTime dt =File.GetLastWriteTime(name);
        // Name is cut at the last '.', so "a.b.cs" is written as "a.b.xml" in the current
        // directory, which Main sets to the scanned folder.
        int index=Name.LastIndexOf(".");
        string  fname=Name.Substring(0,index);
        fname+=".xml";
      
      // Only XmlException is caught here; any other exception type propagates to the caller.
      try
      {
        	XmlTextWriter tw = new XmlTextWriter(fname,null);
	  tw.Formatting = Formatting.Indented;	
		tw.WriteStartDocument();
		tw.WriteStartElement("file");
		
		//file information
		tw.WriteStartElement("fileName");
		tw.WriteString(Name);
		tw.WriteEndElement();
		tw.WriteStartElement("filePath");
		tw.WriteString(path);
		tw.WriteEndElement();
                tw.WriteStartElement("fileSize");
		tw.WriteString(fi.Length.ToString());
		tw.WriteEndElement();
		tw.WriteStartElement("fileDate-n-Time");
		tw.WriteString(dt.ToString());
		tw.WriteEndElement();

              prologueWriter(ref tw);
		funcWriter(ref tw);
		writeFuncSummary(ref tw);
		allSummary(ref tw);
		tw.WriteEndElement();//file
		tw.WriteEndDocument();
		tw.Flush();
		tw.Close();
      }
      catch(System.Xml.XmlException xe)
      {
        Console.WriteLine(xe.Message);
      }
      }
    
    //content to create xml
    public void allSummary(ref XmlTextWriter tw)
      {
	// Writes each table as one text string of pairs, not as child elements. The line, comment and
	// scope totals come from the static fields set by the most recent display(int,int,int,int).
	tw.WriteStartElement("otherInfo");
	tw.WriteStartElement("uniqueVariables");
	tw.WriteAttributeString("total",variables.Count.ToString());
	tw.WriteStartElement("variableList");
	tw.WriteAttributeString("pairElem1","variableName");
	tw.WriteAttributeString("pairElem2","count");
	// A table holding {x:2} gives the text " ( x , 2 ) ".
	string str="";
	foreach(DictionaryEntry  dict in variables)
	{str=str+" ( "+dict.Key.ToString()+" , "+dict.Value.ToString()+" ) ";
        }
	tw.WriteString(str);
	tw.WriteEndElement();//variable list
	tw.WriteEndElement();//unique
        
	tw.WriteStartElement("allIdentifiers");
	tw.WriteAttributeString("total",identifiers.Count.ToString());
	tw.WriteStartElement("identifierList");
	tw.WriteAttributeString("pairElem1","identifierName");
	tw.WriteAttributeString("pairElem2","identifierCount");
	string idstr="";
	foreach(DictionaryEntry  ident in identifiers)
	{idstr=idstr+" ( "+ident.Key.ToString()+" , "+ident.Value.ToString()+" )  ";
        }
	tw.WriteString(idstr);
        tw.WriteEndElement();//identifier list
        tw.WriteEndElement();//all identifiers
        
        tw.WriteStartElement("totalFileLines");
        tw.WriteString(pnLines.ToString());
        tw.WriteEndElement();//totalfileLines
         
        tw.WriteStartElement("totalComments");
        tw.WriteString(pcommentCount.ToString());
        tw.WriteEndElement();//totalcomments
        
        tw.WriteStartElement("totalLexicalScopes");
        tw.WriteString(pscopeCount.ToString());
        tw.WriteEndElement();//totallexicalScopes
        
        tw.WriteEndElement();//otherInfo
      }
    /// <summary>
    /// Uses the same find-the-maximum-then-match passes as funcSummary, writing one element per
    /// tied function with lines and complexity attributes. An empty function list writes only
    /// totalFunctions.
    /// </summary>
    public void writeFuncSummary(ref XmlTextWriter tw)
      {
        tw.WriteStartElement("allFunctionsSummary");
        tw.WriteStartElement("totalFunctions");
        tw.WriteString(funcName.Count.ToString());
        tw.WriteEndElement();//totalFunction
        if(funcLines.Count>0)
	  {
            int largest=(int)funcLines[0];
	    for(int i=1;i<funcLines.Count;i++)
	      {if(largest<(int)funcLines[i])
		  largest=(int)funcLines[i];
	      }
	    for(int i=0;i<funcLines.Count;i++)
	      {if(largest==(int)funcLines[i])
		  {
		      tw.WriteStartElement("largestFunction");
		      tw.WriteAttributeString("lines",funcLines[i].ToString());
		      tw.WriteAttributeString("complexity",funcCC[i].ToString());
		      
		      tw.WriteString(funcName[i].ToString());
		      tw.WriteEndElement();//largestFunction
		    }
	      }
	
	      //find most complex function
	    
	    largest=(int)funcCC[0];
	    for(int i=1;i<funcCC.Count;i++)
	      {if(largest<(int)funcCC[i])
	      largest=(int)funcCC[i];
	      
              }
	    for(int i=0;i<funcCC.Count;i++)
	      {if(largest==(int)funcCC[i])
	      	  {tw.WriteStartElement("mostComplexFunction");
	          tw.WriteAttributeString("lines",funcLines[i].ToString());
		  tw.WriteAttributeString("complexity",funcCC[i].ToString());
	          tw.WriteString(funcName[i].ToString());
	          tw.WriteEndElement();//MostComplexFunction
	          }
	      }
	  }
      
        tw.WriteEndElement();//allFunctionsummary
      }
    /// <summary>
    /// Writes one functionName element per function, with its lines and complexity as attributes
    /// and its name as the text.
    /// </summary>
    public void funcWriter(ref XmlTextWriter tw)
      {
        tw.WriteStartElement("functionInfo");
        for( int i=0;i<funcCC.Count;i++)
	  {
	    tw.WriteStartElement("functionName");
	    tw.WriteAttributeString("lines",funcLines[i].ToString());
	    tw.WriteAttributeString("complexity",funcCC[i].ToString());
	    tw.WriteString(funcName[i].ToString());
	    tw.WriteEndElement();
	  }
      tw.WriteEndElement();//functionInfo

      }
    /// <summary>
    /// The prologue element holds a yes/no flag and the extracts joined into one string, each
    /// followed by dots. manualInfo and maintainanceInfo are written after it as its siblings, not
    /// inside it.
    /// </summary>
    public void prologueWriter(ref XmlTextWriter tw)
      {if(prologInfo.Count==0)
        {tw.WriteStartElement("prologue");
        tw.WriteStartElement("prologuePresent");
	tw.WriteString("no");
	tw.WriteEndElement();
	tw.WriteStartElement("prologueData");
        tw.WriteString("no prologue data");
        tw.WriteEndElement();
	tw.WriteEndElement();
      }else
      {
        tw.WriteStartElement("prologue");
	tw.WriteStartElement("prologuePresent");
	tw.WriteString("yes");
	tw.WriteEndElement();
	tw.WriteStartElement("prologueData");
	  foreach(string str in prologInfo)
            tw.WriteString(str+"................");
	  tw.WriteEndElement();
	  tw.WriteEndElement();
	  }
      tw.WriteStartElement("manualInfo");
	  if(manualInfo)
	  tw.WriteString("ManualInfo Present");
	else
	tw.WriteString("ManualInfo absent");
	tw.WriteEndElement();
	tw.WriteStartElement("maintainanceInfo");
	if(maintainanceInfo)
	  tw.WriteString("MaintainanceInfo Present");
	else
	  tw.WriteString("MaintainanceInfo absent");
	tw.WriteEndElement();
      }
    public void checkIdent(string path,string name)
      {
  }
  }
  
}
