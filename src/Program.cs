using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TxtDatasetProcessing
{
    class Program
    {
        /// <summary>
        /// get the class name from a class directory (the last part of the path).
        /// Input Example: .\in\Talk
        /// </summary>
        /// <param name="dir">path of the class directory</param>
        /// <returns>name of the class</returns>
        static string getClassName(string dir)
        {
            // Scans back to the last directory separator, so ".\in\Talk" gives "Talk"; index 0 is
            // never tested, so the loop ends at 0 when no separator is found.
            int i = dir.Length-1;
            for (; i > 0; i--)
            {
                if(dir[i] == Path.DirectorySeparatorChar)
                {
                    break;
                }
            }
            return dir.Substring(i+1);
        }
        /// <summary>
        /// check an input character.
        /// </summary>
        /// <param name="ch">charecter</param>
        /// <returns>true if ch is not stopword, false otherwise</returns>
        static bool checkCharecter(char ch)
        {
            // Every character listed here ends a word and is dropped, so digits and punctuation
            // never reach the output; everything else, letters included, is kept.
            string charList = " 1234567890~!@#$%^&*()+<>?,.';:[]{}=\"‘’–-“”…//\\\n\0";
            foreach(char c in charList)
            {
                if( c== ch)
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// remove all stopword in an input-line basing on stopword list.
        /// </summary>
        /// <param name="inline">string of 1 line input</param>
        /// <param name="outline">string result</param>
        /// <param name="stopword">list of stopword</param>
        /// <returns>the result string after stopwordremove</returns>
        /// <para>call function checkCharecter()</para>
        static string removeStopWord(string inline, string outline, string[] stopword)
        {
            // A word is only emitted when a separator character is reached, so text after the last
            // separator of the input would never be emitted.
            bool flag = false;
            string cache = "";
            for (int i = 0; i < inline.Length; i++)
            {
                if (checkCharecter(inline[i]))
                {
                    cache += inline[i];
                }
                else
                {
                    // Matching is exact and case-sensitive, so stopword entries only hit if they
                    // match the lowercased text.
                    foreach (string sw in stopword)
                    {
                        if(cache.CompareTo(sw) == 0){
                            flag = true;
                        }
                    }
                    // Two separators in a row leave cache empty; an empty token is not appended.
                    if (!flag && cache != "")
                    {
                        // Every kept token is followed by one space, which is the only delimiter
                        // runBagOfWord splits on.
                        outline += cache;
                        outline += " ";
                    }
                    flag = false;
                    cache = "";
                }
            }
            
            // The result is the incoming outline with this line's tokens appended, so callers
            // chain it across lines.
            return outline;
        }
        /// <summary>
        /// read all dataset as files from an input directory
        /// </summary>
        /// <param name="path">input directory</param>
        /// <returns>array of file were found</returns>
        static FileInfo[] getFiles(string path)
        {
            DirectoryInfo folder = new DirectoryInfo(path);
            return folder.GetFiles("*.txt");
        }
        /// <summary>
        /// get the 1 file as input -> read -> remove stopwords -> result return.
        /// get input->readtext->removeSW on line->ghep result lai thanh 1 string
        /// </summary>
        /// <param name="dir">xac dinh dir cha</param>
        /// <param name="input">1 file trong dir ms tim duoc</param>
        /// <param name="StopWord">mang stopword</param>
        /// <returns>the whole string after remove stopword</returns>
        static string removeStopWords(string dir, string input, string[] StopWord)
        {
            string outall = "";
            string[] lines = File.ReadAllLines(dir+"\\"+input);
            foreach(string line in lines)
            {
                // The appended "\n" is a separator, so the last word of each line is flushed
                // instead of lost.
                string tmpline = line.ToLower() + "\n";
                outall = removeStopWord(tmpline, outall, StopWord);
            }
            // Removing 3 characters strips "txt" but keeps the dot, e.g. "a.txt" becomes "a." and
            // the output file "a.rsw"; this assumes a three-letter extension.
            input = input.Remove(input.Length - 3);
            File.WriteAllText(".\\out\\"+input+"rsw", outall, Encoding.Unicode);
            return outall;
        }
        /// <summary>
        /// count word in sentences string.
        /// output a word list.
        /// </summary>
        /// <param name="input">sentences inpute from removeSW function</param>
        /// <param name="name">name of a file</param>
        /// <returns>list of distinct words</returns>
        static List<string> runBagOfWord(string input, string name)
        {
            List<string> outputOfWord = new List<string>();
            List<string> outputAddAll = new List<string>();
            bool flag = false;
            string cache = "";
            // Only ' ' splits words; since removeStopWord ends every token with a space, the
            // trailing cache is always empty here.
            for (int i = 0; i < input.Length; i++)
            {
                if(input[i] == ' ')
                {
                    // The .wrd list keeps every token in order, repeats included; it is what the
                    // second pass counts.
                    outputAddAll.Add(cache);
                    //check conflict.
                    foreach (string element in outputOfWord)
                    {
                        if(cache.CompareTo(element) == 0)
                        {
                            flag = true;
                        }
                    }
                    if (!flag)
                    {
                        // The .bow list holds each distinct token once, in first-seen order.
                        outputOfWord.Add(cache);
                    }
                    flag = false;
                    cache = "";
                }
                else
                {
                    cache += input[i];
                }
            }
            name = name.Remove(name.Length - 3);
            File.WriteAllLines(".\\out\\"+name+"bow", outputOfWord, Encoding.Unicode);
            File.WriteAllLines(".\\out\\"+name+"wrd", outputAddAll, Encoding.Unicode);
            return outputOfWord;
        }
        /// <summary>
        /// dictionary of bow is combined and stored in a static list string
        /// </summary>
        /// <param name="dirs">combined BOW dictionary</param>
        /// <param name="checks">each time another dictionary is merged</param>
        /// <returns>BOW dictionary with all bow elements</returns>
        static List<string> checkDictionary(List<string> dirs, List<string> checks)
        {
            bool flag = false;
            
            // Entries are appended to dirs in place in first-seen order, so a word's position in
            // the final dictionary is its column in the dataset.
            foreach (string element in checks)
            {
                foreach (string de in dirs)
                {
                    if(de.CompareTo(element) == 0)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    dirs.Add(element);
                }
                flag = false;
            }
            Console.WriteLine("Done !");
            Console.WriteLine("");
            return dirs;
        }
        /// <summary>
        /// with each input file-> generate a file number base on bow dictionary-> 
        /// this function merge result from all file into an output list
        /// </summary>
        /// <param name="type">name of class</param>
        /// <param name="bowfile">filename</param>
        /// <param name="dictionary">a precalculate bow dictionary</param>
        /// <param name="output">the list contain all output number of 1 class</param>
        /// <returns>the output list</returns>
        static List<string> convertDataSetWithBOWs(string type, string bowfile, List<string> dictionary, List<string> output)
        {
            // One counter per dictionary entry, all starting at zero, so every row has the same
            // width.
            List<int> numbers = new List<int>();
            for (int i = 0; i < dictionary.Count; i++)
            {
                numbers.Add(0);
            }
            bowfile = bowfile.Remove(bowfile.Length - 3);
            bowfile += "wrd";
            // Reads the .wrd file written by runBagOfWord for the same input, so the first pass in
            // Main must have run over these files.
            string[] input = File.ReadAllLines(".\\out\\"+bowfile);
            foreach (string word in input)
            {
                for (int i = 0; i < dictionary.Count; i++)
                {
                    // Dictionary entries are distinct, so each word raises at most one counter.
                    if (dictionary.ElementAt(i).CompareTo(word) == 0)
                    { 
                        numbers[i]++; 
                    }
                }
                Console.Write("=");
            }
            foreach (int num in numbers)
            {
                type += " ";
                type += num;
            }
            // Each row is the class name followed by counts in dictionary order, e.g. "Talk 2 0 1"
            // for a three-word dictionary.
            output.Add(type);
            Console.WriteLine("= Done !");
            Console.WriteLine("");
            return output;
        }

        static void Main(string[] args)
        {
            //khoi tao folder
            if (!Directory.Exists(".\\data"))
                Directory.CreateDirectory(".\\data");
            if (!Directory.Exists(".\\in"))
                Directory.CreateDirectory(".\\in");
            if (!Directory.Exists(".\\out"))
                Directory.CreateDirectory(".\\out");
            if (!Directory.Exists(".\\Dictionary"))
                Directory.CreateDirectory(".\\Dictionary");
            //doc stopword
            string dir = ".\\data\\stopword.txt";
            if (File.Exists(dir))
            {
                string[] StopWord = File.ReadAllLines(dir);
                //store the whole text in 1 dataset w/o stopword
                string output = "";
                //store the whole BOW word
                List<string> outputBOW = new List<string>();
                // Grows across all files of all classes; it must be complete before any row is
                // built, because each row's width is its count.
                List<string> whollBOW = new List<string>();
                //store input dirs
                string[] inputDirs = Directory.GetDirectories(".\\in");
                foreach (string cat in inputDirs)
                {
                    //get files in the dir
                    FileInfo[] files = getFiles(cat);
                    foreach(FileInfo input in files)
                    {
                        //get name of class
                        string name = getClassName(cat);

                        Console.WriteLine(">>>> Processing Class: " + name + " <<o>> on file: " + input);
                        output = removeStopWords(cat, input.Name, StopWord);
                        outputBOW = runBagOfWord(output, input.Name);
                        //merge dictionary
                        whollBOW = checkDictionary(whollBOW, outputBOW);
                    }
                }
                //save BOWs
                File.WriteAllLines(".\\Dictionary\\Bows.dic",whollBOW,Encoding.Unicode);
                // The second loop revisits the same directories and files in the same order, so
                // rows follow the order files were processed in.
                List<string> cumulativeList = new List<string>();
                foreach (string cat in inputDirs)
                {
                    //get files in the dir
                    FileInfo[] files = getFiles(cat);
                    foreach (FileInfo input in files)
                    {
                        //get name of class
                        string name = getClassName(cat);

                        Console.WriteLine("==>> Building Class: " + name + " <<o>> on file: " + input);
                        cumulativeList = convertDataSetWithBOWs(name, input.Name, whollBOW, cumulativeList);
                    }
                }
                //write dat
                File.WriteAllLines(".\\Dictionary\\Dataset.dat", cumulativeList, Encoding.Unicode);
                Console.WriteLine("Finished !");
                Console.WriteLine("Press any key to exit");
            }
            else
            {
                Console.WriteLine("Can not found file '.\\data\\stopword.txt'");
                Console.WriteLine("Press any key to exit");
            }
            // Keeps the console window open on both the success and the missing-stopword paths.
            Console.ReadKey();
        }
    }
}
