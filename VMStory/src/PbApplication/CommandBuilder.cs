/*
 * Turns one command-line token into a command object. GetCommandOption classifies the token, first
 * by fixed keywords and then by what it names on disk: a material file, a timeline file or a
 * folder. BuildMaterialCommand then validates with CommandBuildChecker and builds the matching
 * command and its parameter object. The Input, TempProject and DeleteProject options read their
 * file names from args[0], which must be a ReadOnlyCollection<String>. A null result means the
 * token failed validation or args[0] was not such a collection.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using PbCore;

namespace PbApplication
{
    /// <summary>
    /// コマンドオーダー編集クラス
    /// </summary>
    public static class CommandBuilder
    {//メンバをビルド
        /// <summary>
        /// 素材を追加処理を判断
        /// </summary>
        /// <param name="commandValue">コマンドのところは得たコマンド (例：教材、文件交、プロジェ)</param>
        /// <param name="args">コマンド引数（例：/input、/tmp、/delete）</param>
        /// <returns>ビルド命令を返す</returns>
        public static ICommandLineCmd BuildMaterialCommand(String commandValue, params Object[] args)
        {
            // commandValue must not be null, since classification lowercases it.
            CommandOption option = GetCommandOption(commandValue);
            ICommandLineCmd commandBuilder = null;
          
            switch (option)
            {
                //  quit command
                case CommandOption.Quit:
                    commandBuilder = new QuitCommand();
                    break;
                // input command
                case CommandOption.Input:
                    // Elements from index 1 on are checked as input files and rejected ones are
                    // dropped; even an empty list still yields an InputCommand. args needs at
                    // least one element here and in the two project cases below, or indexing
                    // args[0] throws.
                    ReadOnlyCollection<String> inputValue = args[0] as ReadOnlyCollection<String>;
                    ArrayList inputlist = new ArrayList();
                    if (inputValue != null)
                    {
                        for (Int32 i = 1; i < inputValue.Count; i++)
                        {//処理ファイル取得
                            if (CommandBuildChecker.Check(inputValue[i], CommandOption.Input))
                            {
                                inputlist.Add(inputValue[i]);
                            }
                        }

                        commandBuilder = new InputCommand(new InputParameter(inputlist));
                    }

                    break;
                // material command
                case CommandOption.Material:
                    // The caller's original token is validated and stored, here and in the
                    // Directory, Project and UnKnown cases, not the current-directory path
                    // GetCommandOption built, since that method only changed its own copy of the
                    // string.
                    if (CommandBuildChecker.Check(commandValue, CommandOption.Material))
                    {
                        commandBuilder = new MaterialCommand(new MaterialParameter(commandValue));
                    }
                    break;
                // directory command
                case CommandOption.Directory:
                    if (CommandBuildChecker.Check(commandValue, CommandOption.Directory))
                    {
                        // A folder yields a command only if FileFinder finds at least one material
                        // in it; otherwise the result is null.
                        FileFinder finder = new FileFinder();
                        finder.FoundFile(new String[] { commandValue });

                        //パスなかの文件以外をチェックである
                        if (finder.MaterialList != null && finder.MaterialList.Count > 0)
                        {
                            commandBuilder = new DirectoryCommand(new DirectoryParameter(finder.MaterialList));
                        }
                    }
                    break;
                // project command
                case CommandOption.Project:
                    if (CommandBuildChecker.Check(commandValue, CommandOption.Project))
                    {
                        commandBuilder = new ProjectCommand(new ProjectParameter(commandValue));
                    }
                    break;
                // テンポラリプロジェクト作成コマンド
                case CommandOption.TempProject:
                    ReadOnlyCollection<String> list = args[0] as ReadOnlyCollection<String>;

                    if (list != null)
                    {
                        TempProjectParameterArgs param;

                        // param is a struct filled field by field. With more than two elements the
                        // third is the project and IsDeleteProject is set, e.g. a three-element
                        // list uses element 2; otherwise element 1 is used with IsDeleteProject
                        // false, which needs at least two elements.
                        param.IsDeleteProject = false;

                        if (list.Count > 2)
                        {
                            param.IsDeleteProject = true;

                            if (CommandBuildChecker.Check(list[2], CommandOption.Project))
                            {
                                param.FileName = list[2];
                                commandBuilder = new TempProjectParameterCommand(new TempProjectParameter(param));
                            }
                        }
                        else
                        {
                            if (CommandBuildChecker.Check(list[1], CommandOption.Project))
                            {
                                param.FileName = list[1];
                                commandBuilder = new TempProjectParameterCommand(new TempProjectParameter(param));
                            }
                        }

                    }

                    break;
                // テンポラリプロジェクト削除要求コマンド
                case CommandOption.DeleteProject:

                    // PBViewerからの削除要求ならば
                    ReadOnlyCollection<String> list2 = args[0] as ReadOnlyCollection<String>;

                    if (list2 != null)
                    {
                        // The project path is element 1; if it fails the project check, no delete
                        // command is made.
                        if (CommandBuildChecker.Check(list2[1], CommandOption.Project))
                        {
                            commandBuilder = new DeleteProjectCommand(new DeleteProjectParameter(list2[1]));
                        }
                    }

                    break;
                // un known file
                case CommandOption.UnKnown:
                    if (CommandBuildChecker.Check(commandValue, CommandOption.UnKnown))
                    {
                        // A token that matches nothing still becomes an UnKnownCommand if the
                        // checker accepts it.
                        commandBuilder = new UnKnownCommand(new UnKnownParameter(commandValue));
                    }
                    break;

                // Enum values not listed leave the result null.
                default:
                    break;
            }

            return commandBuilder;
        }

        /// <summary>
        /// 命令判定過程
        /// </summary>
        /// <param name="commnadValue">命令値</param>
        /// <returns>コマンド引数</returns>
        private static CommandOption GetCommandOption(String commnadValue)
        {
            // quit command 
            if ("quit".Equals(commnadValue.ToLower()) ||
                "-quit".Equals(commnadValue.ToLower()) ||
                "/quit".Equals(commnadValue.ToLower()) ||
                "\\quit".Equals(commnadValue.ToLower()))
            {
                // Keyword checks come before any path resolution; quit may be written bare or with
                // a leading hyphen, slash or backslash, and the token is lowercased with the
                // current culture.
                return CommandOption.Quit;
            }
            // 複数ファイルコマンドのチャック
            else if ("/input".Equals(commnadValue.ToLower()))
            {
                return CommandOption.Input;
            }

            // フォルダーのrootを抜ける以外の文字列があるの文件素材の判断は間違い
            // ／\がないのファイル場合は直接素材を選択に影響だ
            int index = commnadValue.IndexOf(":");
            // A token without ':' is treated as relative and joined to the current directory, e.g.
            // clip.mp4 becomes the working folder plus clip.mp4; Path.Combine returns a rooted
            // second part unchanged, so /tmp and /delete survive this step for the checks below.
            if (-1 >= index)
            {// C:\test\新しいフォルダー
                // 素材ファイルをフルパスを記事
                commnadValue = Path.Combine(Directory.GetCurrentDirectory(), commnadValue);
            }

            // 素材ファイルをチェック
            if (FileChecker.CheckFile(commnadValue, FileType.Material))
            {
                // Order matters: a material file wins over a timeline file, which wins over a
                // folder, and /tmp and /delete are reached only when none of these match.
                return CommandOption.Material;
            }
            // タイムラインのコマンドのチェック
            else if (FileChecker.CheckFile(commnadValue, FileType.Timeline))
            {
                return CommandOption.Project;
            }
            // 素材ファイルフォルダーをチェック
            else if (Directory.Exists(commnadValue))
            {
                return CommandOption.Directory;
            }
            // テンポラリプロジェクト作成コマンドチェック
            else if ("/tmp".Equals(commnadValue.ToLower()))
            {
                return CommandOption.TempProject;
            }
            // 非同期削除コマンドチェック
            else if ("/delete".Equals(commnadValue.ToLower()))
            {
                return CommandOption.DeleteProject;
            }
            else
            {//分からない
                return CommandOption.UnKnown;
            }

        }
    }
}
