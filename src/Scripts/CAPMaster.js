// Shared script of the academic pages (CAPMaster.master).

// Fits the shell's frame to the page it shows.
function ResizeIFrame() {
    if (window.frameElement != null && document.body != null)
        window.frameElement.style.height = (document.body.scrollHeight + 30) + 'px';
}

if (window.addEventListener) window.addEventListener('load', ResizeIFrame);

// The utility buttons under a report (General.AppendUtilityButtons): the report is the element that holds them.
function PrintReport(button) {
    var report = button.parentNode.parentNode;
    var w = window.open('', '_blank');
    w.document.write('<html><head><link rel="stylesheet" href="' + document.location.href.replace(/[^\/]*$/, '') + '../StyleSheet.css"/></head><body>' + report.innerHTML + '</body></html>');
    w.document.close();
    w.print();
}

function ExportReport(button) {
    var html = button.parentNode.parentNode.innerHTML.replace(/<div class="utilityButtons"[\s\S]*?<\/div>/, '');
    var link = document.createElement('a');
    link.href = 'data:application/vnd.ms-excel;charset=utf-8,' + encodeURIComponent('<html><body>' + html + '</body></html>');
    link.download = 'report.xls';
    document.body.appendChild(link);
    link.click();
    document.body.removeChild(link);
}

// Shows the element id as a modal jQuery UI dialog; the object returned shows it again (show) or closes it (hide).
function showModalPopup(id, title, width, height, top, resizable, draggable) {
    var dialog = $('#' + id).dialog({ modal: true, title: title, width: width, minHeight: height, resizable: resizable, draggable: draggable });
    return { show: function () { dialog.dialog('open'); }, hide: function () { dialog.dialog('close'); } };
}
